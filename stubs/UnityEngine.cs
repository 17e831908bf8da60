// Stands in for the Unity engine core (UnityEngine): objects, components, messages, coroutines, time,
// math, resources and player prefs, driven frame by frame from UnityHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string _name;
		public virtual string name {
			get { return _name; }
			set { _name = value; }
		}

		// Unity's fake null: a destroyed object equals null.
		public static bool operator ==(Object a, Object b) {
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public override bool Equals(object other) => (other == null || other is Object) && this == (other as Object);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		public static Object Instantiate(Object original) => Instantiate(original, null);
		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

		// Copies the whole tree: fresh components (initialisers run), public fields copied and re-pointed into the copy.
		public static Object Instantiate(Object original, Transform parent) {
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src is null) {
				return (Object)original.MemberwiseClone();
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(src, parent, map);
			foreach (var pair in map) {
				if (pair.Key is Component c && !(c is Transform)) {
					// Only public fields are copied here, and plain class instances held in them
					// stay shared with the original; Unity also copies private fields marked
					// SerializeField and gives the clone its own copies of serializable class
					// values.
					foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
						Type t = f.FieldType;
						if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)
							|| (t.IsGenericType && t.GetGenericTypeDefinition() != typeof(List<>))) {
							continue; // not serialized by Unity: the copy keeps its own initial value
						}
						f.SetValue(pair.Value, Repoint(f.GetValue(c), map));
					}
				}
			}
			if (copy.activeInHierarchy) {
				UnityHost.Activate(copy, true);
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			// The copy keeps the source's name; Unity's Instantiate names the new root after the
			// original with "(Clone)" appended.
			var g = new GameObject(src.name) { tag = src.tag };
			g.active = src.active;
			RectTransform srcRect = (RectTransform)src.transform, copyRect = (RectTransform)g.transform;
			copyRect.pos = srcRect.pos;
			copyRect.rot = srcRect.rot;
			copyRect.localScale = srcRect.localScale;
			copyRect.sizeDelta = srcRect.sizeDelta;
			if (parent != null) {
				copyRect.parentT = parent;
				parent.children.Add(copyRect);
			}
			map[src] = g;
			map[srcRect] = copyRect;
			foreach (Component c in src.comps.Skip(1)) {
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.comps.Add(n);
				map[c] = n;
				if (c is Behaviour cb) {
					((Behaviour)n).on = cb.on;
				}
			}
			foreach (Transform ch in srcRect.children) {
				CloneTree(ch.gameObject, copyRect, map);
			}
			return g;
		}

		static object Repoint(object v, Dictionary<Object, Object> map) {
			if (v is Object o) {
				return map.TryGetValue(o, out Object n) ? n : o;
			}
			if (v is IList l && (v is Array || v.GetType().IsGenericType)) {
				IList r = v is Array arr ? (IList)arr.Clone() : (IList)Activator.CreateInstance(v.GetType());
				for (int i = 0; i < l.Count; i++) {
					if (v is Array) {
						r[i] = Repoint(l[i], map);
					} else {
						r.Add(Repoint(l[i], map));
					}
				}
				return r;
			}
			return v;
		}

		public static void Destroy(Object obj) {
			UnityHost.pending.Add(obj);
		}

		public static void DestroyImmediate(Object obj) {
			if (obj == null) {
				return;
			}
			if (obj is GameObject g) {
				UnityHost.DestroyTree(g);
			} else if (obj is Component c && !(c is Transform)) {
				if (c is Behaviour b && b.awoken) {
					if (b.isActiveAndEnabled) {
						UnityHost.Send(b, "OnDisable");
					}
					(b as MonoBehaviour)?.StopAllCoroutines();
					UnityHost.Send(b, "OnDestroy");
				}
				c.gameObject.comps.Remove(c);
				c.destroyed = true;
			} else {
				obj.destroyed = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object =>
			UnityHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.Prepend<Object>(g)).OfType<T>().ToArray();
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> comps = new List<Component>();
		internal bool active = true, hidden;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") {
		}
		public GameObject(string name) {
			this.name = name;
			// Every object gets a RectTransform here, where Unity gives a plain Transform to
			// objects without UI components, so a cast to RectTransform that passes here can fail
			// in Unity.
			comps.Add(new RectTransform { go = this });
			UnityHost.objects.Add(this);
		}

		public Transform transform => (Transform)comps[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) {
				UnityHost.Activate(this, !was);
			}
		}

		/// <summary>
		/// An undefined tag gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) =>
			UnityHost.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) => Add(type, new HashSet<Type>());

		// Stands in for loading a prefab: null public GameObject/component fields get a child carrying one.
		internal Component Add(Type type, HashSet<Type> path) {
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			path.Add(type);
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				Type t = f.FieldType;
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || path.Contains(t) || f.GetValue(c) != null
					|| (t != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract))) {
					continue;
				}
				var child = new GameObject(f.Name);
				child.transform.SetParent(transform, false);
				f.SetValue(c, t == typeof(GameObject) ? child : child.GetComponent(t) ?? child.Add(t, path));
			}
			path.Remove(type);
			if (c is Behaviour b && activeInHierarchy) {
				UnityHost.Wake(b);
			}
			return c;
		}

		// Depth first, self included; inactive objects only when asked (as Unity).
		internal IEnumerable<Component> Tree(bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) {
				return Enumerable.Empty<Component>();
			}
			return comps.Concat(transform.children.ToList().SelectMany(t => t.gameObject.Tree(includeInactive)));
		}

		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public Component[] GetComponents(Type type) => comps.Where(type.IsInstanceOfType).ToArray();
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => Tree(includeInactive).FirstOrDefault(type.IsInstanceOfType);
		public T GetComponentInChildren<T>(bool includeInactive = false) => Tree(includeInactive).OfType<T>().FirstOrDefault();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Tree(includeInactive).Where(type.IsInstanceOfType).ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).OfType<T>().ToArray();
		public Component GetComponentInParent(Type type, bool includeInactive = false) => Parents(includeInactive).FirstOrDefault(type.IsInstanceOfType);
		public T GetComponentInParent<T>(bool includeInactive = false) => Parents(includeInactive).OfType<T>().FirstOrDefault();

		IEnumerable<Component> Parents(bool includeInactive) {
			for (Transform t = transform; t != null; t = t.parentT) {
				if (includeInactive || t.gameObject.activeInHierarchy) {
					foreach (Component c in t.gameObject.comps) {
						yield return c;
					}
				}
			}
		}
	}

	public abstract class Component : Object {
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name {
			get { return go.name; }
			set { go.name = value; }
		}
		public string tag {
			get { return go.tag; }
			set { go.tag = value; }
		}

		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component[] GetComponents(Type type) => go.GetComponents(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => go.GetComponentInChildren(type, includeInactive);
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public Component GetComponentInParent(Type type, bool includeInactive = false) => go.GetComponentInParent(type, includeInactive);
		public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
	}

	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 pos;
		internal Quaternion rot = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentT; }
			set { SetParent(value); }
		}
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public void SetParent(Transform parent) {
			SetParent(parent, true);
		}
		public void SetParent(Transform parent, bool worldPositionStays) {
			bool was = gameObject.activeInHierarchy;
			Vector3 world = position;
			parentT?.children.Remove(this);
			parentT = parent;
			parent?.children.Add(this);
			if (worldPositionStays) {
				position = world;
			}
			if (was != gameObject.activeInHierarchy) {
				UnityHost.Activate(gameObject, !was);
			}
		}

		public Vector3 localPosition {
			get { return pos; }
			set { pos = value; }
		}
		// World position: parents' offsets added up (their rotation and scale are not applied).
		public Vector3 position {
			get { return parentT == null ? pos : parentT.position + pos; }
			set { pos = parentT == null ? value : value - parentT.position; }
		}
		public Quaternion localRotation {
			get { return rot; }
			set { rot = value; }
		}
		public Vector3 localEulerAngles {
			get { return rot.eulerAngles; }
			set { rot = Quaternion.Euler(value); }
		}
	}

	// Pivot and anchors are taken as centred: the anchored position is the local position.
	public sealed class RectTransform : Transform {
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition {
			get { return pos; }
			set { pos = new Vector3(value.x, value.y, pos.z); }
		}
		public Vector3 anchoredPosition3D {
			get { return pos; }
			set { pos = value; }
		}
		public Vector2 offsetMin {
			get { return anchoredPosition - sizeDelta * 0.5f; }
			set {
				Vector2 max = offsetMax;
				sizeDelta = max - value;
				anchoredPosition = (max + value) * 0.5f;
			}
		}
		public Vector2 offsetMax {
			get { return anchoredPosition + sizeDelta * 0.5f; }
			set {
				Vector2 min = offsetMin;
				sizeDelta = value - min;
				anchoredPosition = (min + value) * 0.5f;
			}
		}
	}

	public abstract class Behaviour : Component {
		internal bool on = true, awoken, started;
		public bool enabled {
			get { return on; }
			set {
				if (on == value) {
					return;
				}
				on = value;
				if (awoken && gameObject.activeInHierarchy) {
					UnityHost.Send(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
		public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal IEnumerator root;
		internal float resumeAt;
		internal int startFrame;
		internal Coroutine waitFor;
		internal bool done;

		// Runs to the next yield: null = next frame, WaitForSeconds, a nested IEnumerator or Coroutine.
		internal void Step() {
			while (stack.Count > 0) {
				IEnumerator top = stack.Peek();
				if (!top.MoveNext()) {
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator e) {
					stack.Push(e);
					continue;
				}
				if (y is WaitForSeconds w) {
					resumeAt = Time.time + w.seconds;
				}
				waitFor = y as Coroutine;
				return;
			}
			done = true;
		}
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public abstract class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, root = routine, startFrame = Time.frameCount };
			co.stack.Push(routine);
			co.Step();
			if (!co.done) {
				UnityHost.coroutines.Add(co);
			}
			return co;
		}
		public void StopAllCoroutines() {
			foreach (Coroutine c in UnityHost.coroutines.Where(c => c.owner == (object)this).ToList()) {
				c.done = true;
				UnityHost.coroutines.Remove(c);
			}
		}
	}

	// The host's entry points: frames, the scene's roots, reset between tests.
	public static class UnityHost {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pending = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static IEnumerable<GameObject> Roots => objects.Where(g => g.transform.parentT == null && !g.hidden).ToList();

		public static void Reset() {
			try {
				foreach (GameObject g in objects.Where(g => g.transform.parentT == null).ToList()) {
					DestroyTree(g);
				}
			} finally {
				objects.Clear();
				coroutines.Clear();
				pending.Clear();
				Time.time = Time.deltaTime = 0;
				Time.frameCount = 0;
				PlayerPrefs.store = null;
				EventSystems.EventSystem.current = null;
				DG.Tweening.DOTween.Clear();
			}
		}

		public static void RunFrame(float seconds) {
			DestroyPending(); // Destroy calls made between frames belong to the frame before
			Time.frameCount++;
			Time.deltaTime = seconds;
			Time.time += seconds;
			// Each frame sends only Start and Update and then steps coroutines; Unity also sends
			// FixedUpdate, LateUpdate and other per-frame messages, which never arrive here.
			List<Behaviour> live = objects.SelectMany(g => g.comps).OfType<Behaviour>().Where(b => b.isActiveAndEnabled).ToList();
			foreach (Behaviour b in live) {
				if (!b.started && !b.destroyed && b.isActiveAndEnabled) {
					b.started = true;
					if (Send(b, "Start") is IEnumerator routine) {
						((MonoBehaviour)b).StartCoroutine(routine);
					}
				}
			}
			foreach (Behaviour b in live) {
				if (b.started && !b.destroyed && b.isActiveAndEnabled) {
					Send(b, "Update");
				}
			}
			foreach (Coroutine c in coroutines.ToList()) {
				if (!c.done && c.startFrame != Time.frameCount && (c.waitFor == null || c.waitFor.done)
					&& Time.time + 1e-4f >= c.resumeAt) {
					c.Step();
					if (c.done) {
						coroutines.Remove(c);
					}
				}
			}
			DestroyPending();
		}

		public static void SendApplicationQuit() {
			foreach (Behaviour b in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<Behaviour>().ToList()) {
				Send(b, "OnApplicationQuit");
			}
			PlayerPrefs.Save();
		}

		static void DestroyPending() {
			List<Object> list = pending.ToList();
			pending.Clear();
			foreach (Object o in list) {
				Object.DestroyImmediate(o);
			}
		}

		internal static void DestroyTree(GameObject g) {
			if (g.activeInHierarchy) {
				Activate(g, false);
			}
			g.transform.parentT?.children.Remove(g.transform);
			Remove(g);
		}

		static void Remove(GameObject g) {
			foreach (Transform t in g.transform.children.ToList()) {
				Remove(t.gameObject);
			}
			foreach (Component c in g.comps.ToList()) {
				if (c is Behaviour b && b.awoken) {
					Send(b, "OnDestroy");
				}
				c.destroyed = true;
			}
			g.destroyed = true;
			objects.Remove(g);
		}

		internal static void Wake(Behaviour b) {
			b.awoken = true;
			Send(b, "Awake");
			if (b.isActiveAndEnabled) {
				Send(b, "OnEnable");
			}
		}

		// g's activeInHierarchy turned to `on`: Awake/OnEnable or OnDisable down the active part of the tree.
		internal static void Activate(GameObject g, bool on) {
			foreach (Behaviour b in g.comps.OfType<Behaviour>().ToList()) {
				if (on && !b.awoken) {
					Wake(b);
				} else if (on && b.isActiveAndEnabled) {
					Send(b, "OnEnable");
				} else if (!on) {
					(b as MonoBehaviour)?.StopAllCoroutines();
					if (b.on && b.awoken) {
						Send(b, "OnDisable");
					}
				}
			}
			foreach (Transform t in g.transform.children.ToList()) {
				if (t.gameObject.active) {
					Activate(t.gameObject, on);
				}
			}
		}

		// Calls the message method (public or private, inherited) if the behaviour's type has one.
		internal static object Send(Behaviour b, string message) {
			Type type = b.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo m)) {
				for (Type t = type; m == null && t != typeof(Behaviour); t = t.BaseType) {
					// Only parameterless methods are found, so a message Unity calls with an
					// argument, such as OnApplicationPause(bool), is never matched by this lookup.
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				messages[(type, message)] = m;
			}
			// An exception thrown by a message propagates out of RunFrame here and skips the
			// remaining behaviours; Unity logs such an exception and goes on calling the other
			// scripts.
			return m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static float Abs(float f) => Math.Abs(f);
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => Clamp(v, 0f, 1f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 left => new Vector2(-1, 0);
		public float magnitude => Mathf.Sqrt(x * x + y * y);
		// Unsigned angle in degrees.
		public static float Angle(Vector2 from, Vector2 to) {
			float d = from.magnitude * to.magnitude;
			return d < 1e-15f ? 0f : (float)Math.Acos(Mathf.Clamp((from.x * to.x + from.y * to.y) / d, -1f, 1f)) * Mathf.Rad2Deg;
		}
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator *(float d, Vector2 a) => a * d;
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public override string ToString() => $"({x:F2}, {y:F2})";
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			Vector3 n = axis.normalized;
			float h = angle * Mathf.Deg2Rad / 2, s = Mathf.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(h));
		}
		// Unity's order: z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
		public Vector3 eulerAngles {
			get {
				float ex = (float)Math.Asin(Mathf.Clamp(2 * (w * x - y * z), -1f, 1f));
				float ey = Mathf.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				float ez = Mathf.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				return new Vector3(Deg(ex), Deg(ey), Deg(ez));
			}
		}
		static float Deg(float rad) {
			float d = (rad * Mathf.Rad2Deg) % 360f;
			return d < 0 ? d + 360f : d;
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public static Color white => new Color(1, 1, 1);
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public sealed class Sprite : Object {
		public Rect rect { get; }
		internal Sprite(string name, Rect rect) {
			this.name = name;
			this.rect = rect;
		}
	}

	public sealed class TextAsset : Object {
		public string text { get; }
		public TextAsset(string text) {
			this.text = text;
		}
	}

	public sealed class AudioClip : Object {
	}

	// Sound is a device here: the source only keeps its clip.
	public sealed class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true after Play with a clip, while in Unity it turns false once the clip
		/// finishes.
		/// </summary>
		public void Play() {
			isPlaying = clip != null;
		}
	}

	public class PropertyAttribute : Attribute {
	}
	public sealed class TextAreaAttribute : PropertyAttribute {
		public readonly int minLines, maxLines;
		public TextAreaAttribute(int minLines, int maxLines) {
			this.minLines = minLines;
			this.maxLines = maxLines;
		}
	}

	public static class Random {
		static System.Random rng = new System.Random();
		public static void InitState(int seed) {
			rng = new System.Random(seed);
		}
		/// <summary>
		/// NextDouble never returns 1, while Unity's Random.value and float Range can return either
		/// end of the range.
		/// </summary>
		public static float value => (float)rng.NextDouble();
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
		public static float Range(float min, float max) => min + (max - min) * value;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
		public static void LogWarning(object message) {
			Console.WriteLine("Warning: " + message);
		}
		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}
	}

	public static class Application {
		public static string persistentDataPath {
			get {
				// The folder comes from PERSISTENT_DATA_PATH, else ./persistent against the
				// working directory, and is created on each read; Unity returns a fixed folder
				// chosen per platform.
				string p = Path.GetFullPath(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "./persistent");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static void OpenURL(string url) {
			// Only prints the address; Unity hands it to the operating system to open.
			Console.WriteLine("Open URL: " + url);
		}
	}

	public static class Resources {
		// A GameObject at that path under the inactive root "Resources", else Resources/<path>.json or .txt beside the program.
		public static Object Load(string path) {
			Transform t = UnityHost.objects.FirstOrDefault(g => g.transform.parentT == null && g.name == "Resources")?.transform;
			foreach (string part in path.Split('/')) {
				t = t?.children.FirstOrDefault(c => c.name == part);
			}
			if (t != null) {
				return t.gameObject;
			}
			foreach (string ext in new[] { ".json", ".txt" }) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) {
					return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				}
			}
			return null;
		}
		public static T Load<T>(string path) where T : Object {
			Object o = Load(path);
			return o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T)) ? g.GetComponent(typeof(T)) as T : o as T;
		}
	}

	// In memory, loaded lazily from and saved to persistentDataPath/PlayerPrefs.json.
	public static class PlayerPrefs {
		internal sealed class Store {
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}
		internal static Store store;
		static string PrefsFile => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		static Store LoadedStore => store ??= File.Exists(PrefsFile) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(PrefsFile)) : new Store();

		public static void SetInt(string key, int value) {
			DeleteKey(key);
			LoadedStore.Ints[key] = value;
		}
		public static void SetString(string key, string value) {
			DeleteKey(key);
			LoadedStore.Strings[key] = value;
		}
		public static int GetInt(string key, int defaultValue = 0) => LoadedStore.Ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => LoadedStore.Strings.TryGetValue(key, out string v) ? v : defaultValue;
		public static bool HasKey(string key) => LoadedStore.Ints.ContainsKey(key) || LoadedStore.Strings.ContainsKey(key);
		public static void DeleteKey(string key) {
			LoadedStore.Ints.Remove(key);
			LoadedStore.Strings.Remove(key);
		}
		public static void Save() {
			File.WriteAllText(PrefsFile, JsonSerializer.Serialize(LoadedStore));
		}
	}
}
