// Stand-in for the game engine (UnityEngine): objects, components, lifecycle calls and the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal virtual bool gone => false;
		internal Object raw() => (Object)MemberwiseClone();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static bool operator ==(Object a, Object b) {
			bool na = a is null || a.gone, nb = b is null || b.gone;
			return na || nb ? na && nb : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;

		/// <summary>
		/// Only GameObjects can be copied; a component here throws InvalidCastException, whereas
		/// Unity clones its object and returns the copied component.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object {
			var o = (GameObject)(Object)original;
			var map = new Dictionary<Object, Object>();
			var g = copy(o, map);
			g.name += "(Clone)";
			g.transform.localPosition = o.transform.position;
			foreach (var c in map.Values.OfType<Component>())
				for (var t = c.GetType(); t != null; t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(c);
						if (v is Object[] a) {
							a = (Object[])a.Clone();
							for (int i = 0; i < a.Length; i++)
								if (a[i] is not null && map.TryGetValue(a[i], out var m)) a[i] = m;
							f.SetValue(c, a);
						} else if (v is Object x && map.TryGetValue(x, out var n)) f.SetValue(c, n);
					}
			Engine.refreshTree(g);
			return (T)(Object)g;
		}

		static GameObject copy(GameObject o, Dictionary<Object, Object> map) {
			var g = new GameObject(o.name) { tag = o.tag, activeSelf = o.activeSelf };
			Transform t = g.transform, ot = o.transform;
			map[o] = g; map[ot] = t;
			t.localPosition = ot.localPosition; t.localScale = ot.localScale; t.rotation = ot.rotation;
			foreach (var c in o.comps.Where(c => c is not Transform)) {
				var k = (Component)c.raw();
				k.gameObject = g;
				if (k is Behaviour b) b.on = b.awoke = b.started = false;
				k.cloned();
				g.comps.Add(k); map[c] = k;
			}
			foreach (var ch in ot.children) {
				var cg = copy(ch.gameObject, map);
				cg.transform.p = t; t.children.Add(cg.transform);
			}
			return g;
		}

		/// <summary>
		/// Destruction happens at once, whereas Unity waits for the end of the frame. Only
		/// GameObjects are handled: a component passed here stays, whereas Unity removes it.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj is GameObject g && g.live) {
				g.transform.p?.children.Remove(g.transform);
				Engine.leave(g, true);
			}
		}
		/// <summary>
		/// Anything but a GameObject is ignored here, whereas Unity also destroys components after
		/// the delay.
		/// </summary>
		public static void Destroy(Object obj, float t) {
			if (obj is GameObject g) Engine.timed.Add((g, Time.time + t));
		}
		public static T[] FindObjectsOfType<T>() =>
			Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
	}

	public class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		internal bool live = true, dead;
		internal override bool gone => dead;
		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.p == null || transform.p.gameObject.activeInHierarchy);

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			comps.Add(transform);
			Engine.objects.Add(this);
		}
		public void SetActive(bool value) {
			if (activeSelf == value) return;
			activeSelf = value;
			Engine.refreshTree(this);
		}
		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component {
			var t = typeof(T);
			var c = (T)(t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t));
			c.gameObject = this;
			comps.Add(c);
			if (c is Behaviour b) Engine.refresh(b);
			return c;
		}
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal override bool gone => gameObject.dead;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal virtual void cloned() { }
	}

	public class Behaviour : Component {
		internal bool off, on, awoke, started;
		public bool enabled { get => !off; set { off = !value; Engine.refresh(this); } }
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component {
		internal Transform p;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;
		internal Transform() { }

		public Transform parent { get => p; set => SetParent(value); }
		public Vector3 position {
			// World position only adds parent offsets, ignoring the parent rotation and scale that
			// Unity applies.
			get => p == null ? localPosition : p.position + localPosition;
			set => localPosition = p == null ? value : value - p.position;
		}
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		/// <summary>
		/// Only direct children are matched by exact name, whereas Unity also accepts
		/// slash-separated paths.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
		public Transform FindChild(string name) => Find(name);
		public void SetParent(Transform parent) {
			var w = position;
			p?.children.Remove(this);
			p = parent;
			p?.children.Add(this);
			position = w;
			Engine.refreshTree(gameObject);
		}
		public void SetAsFirstSibling() {
			if (p == null) return;
			p.children.Remove(this);
			p.children.Insert(0, this);
		}
		public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);
		public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.AngleAxis(y, new Vector3(0, 1, 0))
			* Quaternion.AngleAxis(x, new Vector3(1, 0, 0)) * Quaternion.AngleAxis(z, new Vector3(0, 0, 1));
	}

	// The host's frame loop.
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(GameObject g, float at)> timed = new List<(GameObject, float)>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static void call(object o, string name, params object[] args) {
			var key = (o.GetType(), name);
			if (!methods.TryGetValue(key, out var m)) {
				for (var t = key.Item1; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
				methods[key] = m;
			}
			m?.Invoke(o, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void refresh(Behaviour b) {
			var g = b.gameObject;
			bool act = g.live && g.activeInHierarchy;
			if (act && !b.awoke) { b.awoke = true; call(b, "Awake"); act = g.live && g.activeInHierarchy; }
			bool want = act && b.enabled;
			if (want != b.on) { b.on = want; call(b, want ? "OnEnable" : "OnDisable"); }
		}
		internal static void refreshTree(GameObject g) {
			foreach (var b in g.comps.OfType<Behaviour>().ToArray()) refresh(b);
			foreach (var c in g.transform.children.ToArray()) refreshTree(c.gameObject);
		}
		// Takes an object and its children out of the scene; kill also destroys them.
		internal static void leave(GameObject g, bool kill) {
			g.live = false;
			objects.Remove(g);
			foreach (var c in g.transform.children.ToArray()) leave(c.gameObject, kill);
			var bs = g.comps.OfType<Behaviour>().ToArray();
			foreach (var b in bs) refresh(b);
			if (!kill) return;
			foreach (var b in bs) if (b.awoke) call(b, "OnDestroy");
			g.dead = true;
		}

		static MonoBehaviour[] scripts() => objects.SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToArray();
		static void send(GameObject g, Collider2D other) {
			foreach (var b in g.comps.OfType<MonoBehaviour>().ToArray()) call(b, "OnTriggerEnter2D", other);
		}
		static bool overlap(Collider2D a, Collider2D b) {
			Vector3 pa = a.transform.position, pb = b.transform.position;
			return Math.Abs(pa.x - pb.x) * 2 < a.size.x + b.size.x && Math.Abs(pa.y - pb.y) * 2 < a.size.y + b.size.y;
		}

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (var b in scripts()) if (b.on && !b.started) { b.started = true; call(b, "Start"); }
			foreach (var b in scripts()) if (b.on && b.started) call(b, "Update");

			var cs = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Collider2D>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			var enter = new List<(Collider2D a, Collider2D b)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++) {
					Collider2D a = cs[i], b = cs[j];
					if (a.gameObject == b.gameObject || !overlap(a, b)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b)) && !touching.Contains((b, a))) enter.Add((a, b));
				}
			touching = now;
			// Only OnTriggerEnter2D is sent, once for each newly overlapping pair; Unity also
			// sends stay and exit messages.
			foreach (var (a, b) in enter) { send(a.gameObject, b); send(b.gameObject, a); }

			foreach (var a in objects.SelectMany(g => g.comps.OfType<Animator>()).ToArray())
				if (a.on) a.advance(deltaTime);

			foreach (var d in timed.Where(d => d.at <= Time.time).ToList()) { timed.Remove(d); Object.Destroy(d.g); }
			SceneManagement.SceneManager.load();
		}
	}
}
