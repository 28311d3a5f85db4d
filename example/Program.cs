/*
 * Dispatches each command's words through Run on its first word, turning them into engine actions:
 * button taps, SendMessage calls with an optional integer, key and axis input, contacts between
 * two objects, batches of 0.02-second frames, and printed views of the object tree, GUI labels and
 * stored prefs. Names resolve through Find, which prints a note when nothing live matches, so each
 * branch checks its result before acting. Show walks an object and its active children depth
 * first, printing one line per object with whatever text, motion, animator, audio, ad and sprite
 * state it carries.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The engine's part: loads the scene, then takes one command a line until the input ends or the
// game quits. See the README for the commands.
Scene.Load();
string line;
while (!Application.HasQuit && (line = Console.ReadLine()) != null) {
	// RemoveEmptyEntries makes repeated spaces harmless and turns a blank line into an empty
	// array, which is skipped before w[0] is read.
	string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (w.Length == 0) {
		continue;
	}
	try {
		Run(w);
	} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
		// A command missing a word, such as "click" alone, indexes past the array, and a
		// non-numeric number fails to parse; both print this line and the loop reads on, while
		// other exceptions are not caught here.
		Console.WriteLine("usage: " + w[0] + " needs other arguments");
	}
}

static void Run(string[] w) {
	switch (w[0]) {
		case "click":
			Find(w[1])?.GetComponent<tk2dUIItem>()?.Tap();
			break;
		case "send":
			GameObject target = Find(w[1]);
			if (target && w.Length > 3) {
				target.SendMessage(w[2], int.Parse(w[3], CultureInfo.InvariantCulture));
			} else if (target) {
				target.SendMessage(w[2]);
			}
			break;
		case "key":
		case "release":
			Input.SetKey(w[1], w[0] == "key");
			break;
		case "axis":
			Input.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
			break;
		case "touch":
		case "part":
			GameObject a = Find(w[1]), b = Find(w[2]);
			if (a && b && w[0] == "touch") {
				Engine.Touch(a, b);
			} else if (a && b) {
				Engine.Part(a, b);
			}
			break;
		case "wait":
			// Seconds become a count of 0.02-second frames, rounded to the nearest: "wait 1" runs
			// 50 frames, while "wait 0.01" gives 0.5, which Math.Round takes to 0, so no frame
			// runs.
			for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / 0.02f); i > 0 && !Application.HasQuit; i--) {
				Engine.Frame(0.02f);
			}
			break;
		case "show":
			if (w.Length == 1) {
				foreach (GameObject root in Engine.Roots.Where(r => r.activeSelf)) {
					Show(root, "");
				}
			} else if (Find(w[1])) {
				Show(Find(w[1]), "");
			}
			if (GUILayout.Labels.Count > 0) {
				Console.WriteLine("GUI: " + string.Join(" | ", GUILayout.Labels));
			}
			break;
		case "prefs":
			foreach (var entry in PlayerPrefs.Entries) {
				Console.WriteLine(entry.Key + " = " + entry.Value);
			}
			break;
		default:
			Console.WriteLine("unknown command: " + w[0]);
			break;
	}
}

// The active object of that name, the newest of several.
static GameObject Find(string name) {
	GameObject found = Engine.Live().Where(g => g.name == name).LastOrDefault();
	if (!found) {
		Console.WriteLine("no active object is named " + name);
	}
	return found;
}

static void Show(GameObject g, string indent) {
	string seen = "";
	tk2dTextMesh mesh = g.GetComponent<tk2dTextMesh>();
	if (mesh) {
		seen += " text \"" + mesh.text + "\"";
	}
	Rigidbody2D body = g.GetComponent<Rigidbody2D>();
	if (body) {
		seen += " at " + Format(g.transform.position) + " velocity " + Format(body.velocity);
	}
	Animator animator = g.GetComponent<Animator>();
	if (animator) {
		seen += string.Concat(animator.parameters.Select(p => " " + p.Key + "=" + p.Value));
	}
	AudioSource source = g.GetComponent<AudioSource>();
	if (source) {
		seen += " clip " + source.clip?.name + (source.isPlaying ? " playing" : " stopped");
	}
	AdMobManager ads = g.GetComponent<AdMobManager>();
	if (ads) {
		seen += " banner " + (ads.bannerShown ? "shown" : "hidden") + ", interstitials requested " + ads.interstitialsRequested + ", shown " + ads.interstitialsShown;
	}
	SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
	if (sprite) {
		seen += " sprite " + sprite.sprite?.name;
	}
	Console.WriteLine(indent + g.name + seen);
	for (int i = 0; i < g.transform.childCount; i++) {
		if (g.transform.GetChild(i).gameObject.activeSelf) {
			Show(g.transform.GetChild(i).gameObject, indent + "  ");
		}
	}
}

static string Format(Vector2 v) {
	return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", v.x, v.y);
}
