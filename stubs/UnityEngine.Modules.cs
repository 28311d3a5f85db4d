// Stand-in for the rest of the Unity engine that the scripts use (UnityEngine): not Unity. Vectors
// and maths, time, input set by the host, in-memory PlayerPrefs, a plain 2D physics (gravity,
// forces, box colliders, line casts), an orthographic camera, and audio, animator, sprite and GUI
// components that only keep their state for the host to read. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 up => new Vector2(0, 1);
		public static Vector2 right => new Vector2(1, 0);

		public float magnitude => (float)Math.Sqrt(x * x + y * y);

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 right => new Vector3(1, 0, 0);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		/// <summary>
		/// t is clamped to [0, 1].
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp(t, 0, 1);
			return a + (b - a) * t;
		}
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion();
	}

	public static class Mathf {
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
		public static float Abs(float f) => Math.Abs(f);
		public static float Sign(float f) => f >= 0 ? 1 : -1;

		public static float PingPong(float t, float length) {
			float r = t % (2 * length);
			return r <= length ? r : 2 * length - r;
		}
	}

	public static class Random {
		internal static System.Random generator = new System.Random(1);

		public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	public enum KeyCode {
		Escape
	}

	/// <summary>
	/// Keys and axes as the host sets them.
	/// </summary>
	public static class Input {
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> held = new HashSet<string>();
		internal static readonly HashSet<string> down = new HashSet<string>();

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
		public static bool GetKey(string name) => held.Contains(name);

		/// <summary>
		/// True in the frame in which the key went down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString().ToLowerInvariant());

		public static void SetAxis(string axisName, float value) {
			axes[axisName] = value;
		}

		public static void SetKey(string name, bool pressed) {
			if (!pressed) {
				held.Remove(name);
			} else if (held.Add(name)) {
				down.Add(name);
			}
		}
	}

	/// <summary>
	/// Kept in memory for the run.
	/// </summary>
	public static class PlayerPrefs {
		static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

		public static IEnumerable<KeyValuePair<string, object>> Entries => values;

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key ?? "", out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key ?? "", out object v) && v is string s ? s : defaultValue;

		public static void SetInt(string key, int value) {
			values[key ?? ""] = value;
		}

		public static void SetString(string key, string value) {
			values[key ?? ""] = value;
		}

		public static void Save() {
		}

		public static void DeleteAll() {
			values.Clear();
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Application {
		/// <summary>
		/// Set by Quit; the host then stops.
		/// </summary>
		public static bool HasQuit;

		public static void Quit() {
			HasQuit = true;
		}

		/// <summary>
		/// There is no browser: the address is printed.
		/// </summary>
		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL " + url);
		}
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 480;
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public class HideInInspector : Attribute {
	}

	public enum ForceMode2D {
		Force,
		Impulse
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;
		public bool isKinematic;

		/// <summary>
		/// Mass 1: a force adds force x fixedDeltaTime to the velocity, an impulse the force itself.
		/// </summary>
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
			velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
		}

		public void MovePosition(Vector2 position) {
			transform.position = new Vector3(position.x, position.y, transform.position.z);
		}

		internal void Step(float step) {
			if (!isKinematic) {
				velocity.y -= 9.81f * gravityScale * step;
				transform.position += (Vector3)(velocity * step);
			}
		}
	}

	/// <summary>
	/// A box of the given size centred on its object.
	/// </summary>
	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 size = new Vector2(1, 1);
	}

	public class Collision2D {
		internal Collision2D(GameObject other) {
			gameObject = other;
		}

		public GameObject gameObject { get; }
	}

	public struct LayerMask {
		public static int NameToLayer(string layerName) => layerName == "Platform" ? 8 : layerName == "Default" ? 0 : -1;
	}

	public static class Physics2D {
		/// <summary>
		/// True when the segment crosses the box of an active collider on a layer in the mask.
		/// </summary>
		public static bool Linecast(Vector2 start, Vector2 end, int layerMask) {
			foreach (Collider2D c in Engine.Live().Where(g => (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.components).OfType<Collider2D>()) {
				Vector3 centre = c.transform.position;
				if (Crosses(start.x, end.x, centre.x - c.size.x / 2, centre.x + c.size.x / 2, out float enter1, out float exit1)
					&& Crosses(start.y, end.y, centre.y - c.size.y / 2, centre.y + c.size.y / 2, out float enter2, out float exit2)
					&& Math.Max(enter1, enter2) <= Math.Min(exit1, exit2)) {
					return true;
				}
			}
			return false;
		}

		// The part [enter, exit] of the segment's parameter in [0, 1] that lies between min and max on one axis.
		static bool Crosses(float from, float to, float min, float max, out float enter, out float exit) {
			enter = 0;
			exit = 1;
			float d = to - from;
			if (d == 0) {
				return from >= min && from <= max;
			}
			float t1 = (min - from) / d, t2 = (max - from) / d;
			enter = Math.Max(0, Math.Min(t1, t2));
			exit = Math.Min(1, Math.Max(t1, t2));
			return enter <= exit;
		}
	}

	/// <summary>
	/// Orthographic: its view, orthographicSize high on each side of its position, fills the screen;
	/// z is the distance from the camera.
	/// </summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		float HalfWidth => orthographicSize * Screen.width / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
		}
	}

	/// <summary>
	/// A named placeholder: there is no sound.
	/// </summary>
	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Console.WriteLine("PlayClipAtPoint " + clip?.name);
		}
	}

	/// <summary>
	/// Keeps the parameters set on it, a trigger as true.
	/// </summary>
	public class Animator : Behaviour {
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value) {
			parameters[name] = value;
		}

		public void SetInteger(string name, int value) {
			parameters[name] = value;
		}

		public void SetTrigger(string name) {
			parameters[name] = true;
		}
	}

	/// <summary>
	/// A named placeholder: there is no art.
	/// </summary>
	public class Sprite : Object {
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	/// <summary>
	/// Keeps the labels of the last frame for the host.
	/// </summary>
	public static class GUILayout {
		internal static readonly List<string> labels = new List<string>();

		public static IReadOnlyList<string> Labels => labels;

		public static void Space(float pixels) {
		}

		public static void Label(string text) {
			labels.Add(text);
		}
	}
}
