// Stand-in for the Unity engine's object model (UnityEngine): not Unity. An in-memory scene of
// GameObjects and components with the lifecycle that the game's scripts expect (Awake, OnEnable,
// Start, FixedUpdate, Update, OnGUI, OnDisable), Invoke, SendMessage and deferred Destroy.
// Engine is the host's side: it runs frames, reports contacts and unloads the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>
		/// A destroyed object compares equal to null and is false, as in Unity.
		/// </summary>
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return o != null;
		}

		public override bool Equals(object other) {
			return base.Equals(other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Takes effect at the end of the frame in which t seconds have passed.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f) {
			if (obj is not null) {
				Engine.destroys.Add((obj, Time.time + t));
			}
		}

		/// <summary>
		/// Only a GameObject can be copied here, so any other Object, a component included, fails
		/// the cast, whereas Unity's Instantiate also accepts components.
		/// </summary>
		public static Object Instantiate(Object original) {
			return Engine.Clone((GameObject)original, null);
		}

		/// <summary>
		/// The rotation argument is ignored and the position becomes the root copy's local
		/// position, which for a root is its world position; Unity also applies the rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Clone((GameObject)original, position);
		}

		internal virtual void DestroyNow() {
			destroyed = true;
		}
	}

	public class GameObject : Object {
		static int created;
		internal readonly int order = created++;
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { go = this };
			components.Add(transform);
			Engine.roots.Add(this);
		}

		public Transform transform { get; }

		public bool activeSelf => active;

		public bool activeInHierarchy => !destroyed && active && (transform.parentT is null || transform.parentT.go.activeInHierarchy);

		public void SetActive(bool value) {
			if (active != value) {
				active = value;
				Engine.Sync(this);
			}
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { go = this };
			components.Add(component);
			if (component is MonoBehaviour behaviour) {
				Engine.Sync(behaviour);
			}
			return component;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T found) {
					return found;
				}
			}
			return default;
		}

		public void SendMessage(string methodName) {
			Send(methodName, new object[0]);
		}

		public void SendMessage(string methodName, object value) {
			Send(methodName, new[] { value });
		}

		void Send(string methodName, object[] args) {
			if (Engine.Message(this, methodName, args) == 0) {
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// Active objects only; of several, the newest.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.Live().Where(g => g.tag == tag).OrderByDescending(g => g.order).FirstOrDefault();
		}

		internal override void DestroyNow() {
			if (destroyed) {
				return;
			}
			Mark(this);
			Engine.Sync(this);
			if (transform.parentT is null) {
				Engine.roots.Remove(this);
			} else {
				transform.parentT.children.Remove(transform);
			}
		}

		static void Mark(GameObject g) {
			g.destroyed = true;
			foreach (Component c in g.components) {
				c.destroyed = true;
			}
			foreach (Transform child in g.transform.children) {
				Mark(child.go);
			}
		}
	}

	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject => go;

		public Transform transform => go.transform;

		public string tag {
			get { return go.tag; }
			set { go.tag = value; }
		}

		public override string name {
			get { return go.name; }
			set { go.name = value; }
		}

		public T GetComponent<T>() {
			return go.GetComponent<T>();
		}

		public T GetComponentInParent<T>() {
			return (T)(object)GetComponentInParent(typeof(T));
		}

		/// <summary>
		/// Itself first, then its ancestors.
		/// </summary>
		public Component GetComponentInParent(Type type) {
			// This stub walks up through inactive objects as well, whereas Unity's
			// GetComponentInParent skips inactive objects by default.
			for (Transform t = transform; t is not null; t = t.parentT) {
				Component found = t.go.components.FirstOrDefault(type.IsInstanceOfType);
				if (found is not null) {
					return found;
				}
			}
			return null;
		}
	}

	public class Transform : Component {
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			// The world position is the parent's position plus the local one, so a parent's scale
			// and rotation have no effect, unlike Unity's transform.
			get { return parentT is null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT is null ? value : value - parentT.position; }
		}

		/// <summary>
		/// Keeps the world position, as SetParent does.
		/// </summary>
		public Transform parent {
			get { return parentT; }
			set {
				Vector3 world = position;
				if (parentT is null) {
					Engine.roots.Remove(go);
				} else {
					parentT.children.Remove(this);
				}
				parentT = value;
				if (value is null) {
					Engine.roots.Add(go);
				} else {
					value.children.Add(this);
				}
				position = world;
				Engine.Sync(go);
			}
		}

		public int childCount => children.Count;

		public Transform GetChild(int index) {
			return children[index];
		}

		/// <summary>
		/// This stub matches only the name of a direct child, whereas Unity's Find also accepts a
		/// slash-separated path.
		/// </summary>
		public Transform Find(string name) {
			return children.FirstOrDefault(c => c.name == name);
		}

		public void Translate(Vector3 translation) {
			position += translation;
		}
	}

	public class Behaviour : Component {
		internal bool on = true;

		public bool enabled {
			get { return on; }
			set {
				on = value;
				if (this is MonoBehaviour behaviour) {
					Engine.Sync(behaviour);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, onEnabled;

		internal bool Running => !destroyed && on && go.activeInHierarchy;

		public void Invoke(string methodName, float time) {
			Engine.invokes.Add(new Engine.Pending { target = this, method = methodName, due = Time.time + time, repeat = -1 });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Pending { target = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke(string methodName) {
			Engine.invokes.RemoveAll(p => p.target == this && p.method == methodName);
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	/// <summary>
	/// The host's side of the engine: frames, contacts and the scene's roots.
	/// </summary>
	public static class Engine {
		internal class Pending {
			public MonoBehaviour target;
			public string method;
			public float due;
			public float repeat;
		}

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<(Object obj, float due)> destroys = new List<(Object obj, float due)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static IReadOnlyList<GameObject> Roots => roots;

		/// <summary>
		/// Runs one frame of the given length in seconds.
		/// </summary>
		public static void Frame(float length) {
			Time.deltaTime = length * Time.timeScale;
			// Each frame runs exactly one FixedUpdate and one physics step, sized to the frame's
			// unscaled length, and none while timeScale is 0; Unity instead runs FixedUpdate at
			// its own fixed step, zero or several times a frame.
			Time.fixedDeltaTime = length;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> live = Live().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.on).ToList();
			foreach (MonoBehaviour b in live) {
				if (b.Running && !b.started) {
					b.started = true;
					Call(b, "Start", new object[0]);
				}
			}
			if (Time.timeScale > 0) {
				Run(live, "FixedUpdate");
				foreach (Rigidbody2D body in Live().SelectMany(g => g.components).OfType<Rigidbody2D>()) {
					body.Step(Time.fixedDeltaTime);
				}
			}
			Run(live, "Update");
			GUILayout.labels.Clear();
			Run(live, "OnGUI");
			foreach (Pending p in invokes.OrderBy(p => p.due).ToList()) {
				if (!invokes.Contains(p) || p.due > Time.time) {
					continue;
				}
				if (p.repeat >= 0 && !p.target.destroyed) {
					p.due += p.repeat;
				} else {
					invokes.Remove(p);
				}
				if (!p.target.destroyed) {
					Call(p.target, p.method, new object[0]);
				}
			}
			foreach ((Object obj, float due) d in destroys.Where(d => d.due <= Time.time).ToList()) {
				destroys.Remove(d);
				d.obj.DestroyNow();
			}
			Input.down.Clear();
		}

		/// <summary>
		/// Reports that a and b touch: triggers when either collider is one, else collisions.
		/// </summary>
		public static void Touch(GameObject a, GameObject b) {
			// Neither object needs a Rigidbody2D here, whereas Unity reports a contact only when
			// at least one of them has one.
			Collider2D ca = a.GetComponent<Collider2D>();
			Collider2D cb = b.GetComponent<Collider2D>();
			if ((ca is not null && ca.isTrigger) || (cb is not null && cb.isTrigger)) {
				Message(a, "OnTriggerEnter2D", new object[] { cb });
				Message(b, "OnTriggerEnter2D", new object[] { ca });
			} else {
				Message(a, "OnCollisionEnter2D", new object[] { new Collision2D(b) });
				Message(b, "OnCollisionEnter2D", new object[] { new Collision2D(a) });
			}
		}

		/// <summary>
		/// This stub sends OnCollisionExit2D even when a collider is a trigger, where Unity sends
		/// OnTriggerExit2D.
		/// </summary>
		public static void Part(GameObject a, GameObject b) {
			Message(a, "OnCollisionExit2D", new object[] { new Collision2D(b) });
			Message(b, "OnCollisionExit2D", new object[] { new Collision2D(a) });
		}

		/// <summary>
		/// Unloads the scene (its behaviours get OnDisable) and starts time, input and chance anew.
		/// </summary>
		public static void Reset() {
			foreach (GameObject g in roots.ToList()) {
				g.DestroyNow();
			}
			invokes.Clear();
			destroys.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Input.axes.Clear();
			Input.held.Clear();
			Input.down.Clear();
			GUILayout.labels.Clear();
			Application.HasQuit = false;
			Random.generator = new System.Random(1);
		}

		/// <summary>
		/// Every object active in the hierarchy, parents before children.
		/// </summary>
		public static IEnumerable<GameObject> Live() {
			Stack<GameObject> open = new Stack<GameObject>(roots.AsEnumerable().Reverse());
			while (open.Count > 0) {
				GameObject g = open.Pop();
				if (g.active && !g.destroyed) {
					yield return g;
					for (int i = g.transform.children.Count - 1; i >= 0; i--) {
						open.Push(g.transform.children[i].go);
					}
				}
			}
		}

		internal static void Sync(GameObject g) {
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) {
				Sync(b);
			}
			foreach (Transform child in g.transform.children.ToList()) {
				Sync(child.go);
			}
		}

		/// <summary>
		/// Awake once on first becoming active in the hierarchy; OnEnable and OnDisable as it runs or stops.
		/// </summary>
		internal static void Sync(MonoBehaviour b) {
			bool live = !b.destroyed && b.go.activeInHierarchy;
			if (live && !b.awoken) {
				b.awoken = true;
				Call(b, "Awake", new object[0]);
			}
			if (live && b.on && !b.onEnabled) {
				b.onEnabled = true;
				Call(b, "OnEnable", new object[0]);
			} else if (!(live && b.on) && b.onEnabled) {
				b.onEnabled = false;
				Call(b, "OnDisable", new object[0]);
			}
		}

		static void Run(List<MonoBehaviour> live, string method) {
			foreach (MonoBehaviour b in live) {
				if (b.Running) {
					Call(b, method, new object[0]);
				}
			}
		}

		internal static int Message(GameObject g, string method, object[] args) {
			int received = 0;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) {
				if (Call(b, method, args)) {
					received++;
				}
			}
			return received;
		}

		/// <summary>
		/// Calls the method, public or private, if the behaviour has it; an exception is logged, as the
		/// engine's console does, and the frame goes on.
		/// </summary>
		static bool Call(MonoBehaviour b, string method, object[] args) {
			(Type, string, int) key = (b.GetType(), method, args.Length);
			if (!methods.TryGetValue(key, out MethodInfo found)) {
				for (Type t = b.GetType(); found is null && t != typeof(MonoBehaviour); t = t.BaseType) {
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
				}
				methods[key] = found;
			}
			if (found is null) {
				return false;
			}
			try {
				found.Invoke(b, args);
			} catch (Exception e) {
				Console.Error.WriteLine((e.InnerException ?? e).ToString());
			}
			return true;
		}

		/// <summary>
		/// A copy of the tree with fresh components whose public fields are copied, references inside
		/// the tree pointing at their copies; a root named "(Clone)", woken if the original is active.
		/// </summary>
		internal static GameObject Clone(GameObject original, Vector3? position) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			if (position.HasValue) {
				copy.transform.localPosition = position.Value;
			}
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component from && from is not Transform) {
					// Only public fields are copied, and by reference, so a copy shares its arrays
					// and lists with the original; Unity also copies private fields marked with
					// SerializeField and gives the copy its own arrays and lists.
					foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsInitOnly)) {
						object value = f.GetValue(from);
						f.SetValue(pair.Value, value is Object o && map.ContainsKey(o) ? map[o] : value);
					}
					if (from is Behaviour b) {
						((Behaviour)pair.Value).on = b.on;
					}
				}
			}
			copy.SetActive(original.active);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
			copy.active = parent is not null && original.active;
			if (parent is not null) {
				roots.Remove(copy);
				copy.transform.parentT = parent;
				parent.children.Add(copy.transform);
			}
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.components.Where(c => c is not Transform)) {
				Component fresh = (Component)Activator.CreateInstance(c.GetType());
				fresh.go = copy;
				copy.components.Add(fresh);
				map[c] = fresh;
			}
			foreach (Transform child in original.transform.children) {
				CopyTree(child.go, copy.transform, map);
			}
			return copy;
		}
	}
}

namespace UnityEngine.UI {
	// Empty in this stand-in: the scripts import the namespace but use nothing from it.
	internal class Placeholder {
	}
}
