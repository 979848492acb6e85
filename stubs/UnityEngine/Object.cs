// Stand-in for the Unity engine: Object (Unity's null rule, Destroy, Instantiate), GameObject, Component, Behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objName = "";
		public virtual string name { get => objName; set => objName = value; }
		public int GetInstanceID() => id;
		public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object b ? ReferenceEquals(this, b) : o == null && destroyed;
		public override int GetHashCode() => id;

		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) =>
			a is null ? Dead(b) : b is null ? a.destroyed : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		/// <summary>Deferred to the end of the frame (or t scaled seconds later).</summary>
		public static void Destroy(Object obj, float t = 0) { if (!Dead(obj)) PlayerLoop.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) => PlayerLoop.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object obj)
		{
			var g = obj as GameObject ?? (obj as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.dontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type)
		{
			var all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
		public static Object[] FindObjectsOfType(Type type)
		{
			var r = new List<Object>();
			foreach (var g in PlayerLoop.objects)
				if (!g.destroyed && g.activeInHierarchy)
				{
					if (type.IsInstanceOfType(g)) r.Add(g);
					foreach (var c in g.comps) if (type.IsInstanceOfType(c)) r.Add(c);
				}
			return r.ToArray();
		}

		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);

		// ---- Instantiate: copies what Unity's serializer copies, remapping references inside the copied hierarchy ----
		static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// An original that is neither a GameObject nor a Component gets a shallow
				// MemberwiseClone that shares its reference fields, unlike Unity, which copies
				// such objects through serialization.
				var c = (Object)original.MemberwiseClone();
				c.id = ++nextId;
				c.name = original.name + "(Clone)";
				return c;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			var made = new List<GameObject>();
			GameObject root;
			PlayerLoop.suppress++;
			try
			{
				root = CloneTree(src, null, map, pairs, made);
				root.name = src.name + "(Clone)";
				foreach (var (a, b) in pairs) CopyFields(a, b, a.GetType(), map);
				root.tr.lp = pos ?? src.tr.position;
				root.tr.lr = rot ?? src.tr.rotation;
			}
			finally { PlayerLoop.suppress--; }
			if (!Application.isLoadingLevel)
			{
				foreach (var g in made) g.pending = false;
				if (root.selfActive) PlayerLoop.Activate(root);
			}
			return original is GameObject ? root : map[original];
		}

		static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs, List<GameObject> made)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, selfActive = src.selfActive };
			made.Add(g);
			map[src] = g;
			map[src.tr] = g.tr;
			pairs.Add((src.tr, g.tr));
			if (parent != null) { g.tr.par = parent.tr; parent.tr.children.Add(g.tr); }
			for (int i = 1; i < src.comps.Count; i++)
			{
				var d = g.AddRaw(src.comps[i].GetType());
				map[src.comps[i]] = d;
				pairs.Add((src.comps[i], d));
			}
			foreach (var ch in src.tr.children.ToArray()) CloneTree(ch.go, g, map, pairs, made);
			return g;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new();
		static FieldInfo[] Fields(Type t)
		{
			if (fieldCache.TryGetValue(t, out var f)) return f;
			var l = new List<FieldInfo>();
			foreach (var x in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (!x.IsInitOnly && !x.IsDefined(typeof(NonSerializedAttribute), false) && (x.IsPublic || x.IsDefined(typeof(SerializeField), false))) l.Add(x);
			return fieldCache[t] = l.ToArray();
		}

		static void CopyFields(object from, object to, Type t, Dictionary<Object, Object> map, int depth = 0)
		{
			for (; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in Fields(t)) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsValueType || v is string || depth > 10) return v;
			if (v is Array a && a.Rank == 1)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) l.Add(CopyValue(e, map, depth + 1));
				return l;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t))
			{
				var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, n, t, map, depth + 1);
				return n;
			}
			return v;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new();
		internal readonly Transform tr;
		internal bool selfActive = true, dontDestroy, pending, dying;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform { go = this };
			comps.Add(tr);
			PlayerLoop.Register(this);
		}
		public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }

		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => selfActive;
		public bool activeInHierarchy
		{
			get { for (var t = tr; t != null; t = t.par) if (!t.go.selfActive) return false; return true; }
		}
		public void SetActive(bool value)
		{
			if (destroyed || dying || value == selfActive) return;
			bool was = activeInHierarchy;
			selfActive = value;
			if (was != activeInHierarchy) { if (value) PlayerLoop.Activate(this); else PlayerLoop.Deactivate(this); }
		}
		public bool CompareTag(string t) => tag == t;

		public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
		public Component GetComponent(string type) { foreach (var c in comps) if (c.GetType().Name == type) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (c is T t) l.Add(t); return l.ToArray(); }
		public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default; }
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var l = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(this, l, includeInactive);
			return l.ToArray();
		}
		static void Collect<T>(GameObject g, List<T> l, bool all)
		{
			foreach (var c in g.comps) if (c is T t) l.Add(t);
			foreach (var ch in g.tr.children) if (all || ch.go.selfActive) Collect(ch.go, l, all);
		}
		public T GetComponentInParent<T>()
		{
			// Walks up the parents without checking whether they are active, so components on
			// inactive objects are found too, unlike Unity's parameterless GetComponentInParent,
			// which returns only components on active GameObjects.
			for (var t = tr; t != null; t = t.par) { var c = t.go.GetComponent<T>(); if (c != null) return c; }
			return default;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return tr;
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: cannot add " + type);
				return null;
			}
			var c = AddRaw(type);
			if (!pending && c is MonoBehaviour mb && activeInHierarchy) PlayerLoop.Wake(mb);
			return c;
		}
		internal Component AddRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			PlayerLoop.Register(c);
			return c;
		}

		public static GameObject Find(string name)
		{
			foreach (var g in PlayerLoop.objects) if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var g in PlayerLoop.objects) if (!g.destroyed && g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			PlayerLoop.objects.FindAll(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();

		/// <summary>Calls the method by name (any visibility) on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored, so no error is logged when nothing receives the
			// message, unlike Unity under RequireReceiver. The message also reaches inactive
			// objects here, and Unity's SendMessage does not send to those.
			if (destroyed) return;
			foreach (var c in comps.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Msg.Send(mb, methodName, value, value != null);
		}
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public AudioSource audio => GetComponent<AudioSource>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Camera camera => GetComponent<Camera>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public Renderer renderer => GetComponent<Renderer>();
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.tr;
		public override string name { get => go?.name; set { if (go != null) go.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public Component GetComponent(string type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			go.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, null, options);
		public AudioSource audio => go.GetComponent<AudioSource>();
		public Collider collider => go.GetComponent<Collider>();
		public Rigidbody rigidbody => go.GetComponent<Rigidbody>();
		public Camera camera => go.GetComponent<Camera>();
		public ParticleSystem particleSystem => go.GetComponent<ParticleSystem>();
		public Renderer renderer => go.GetComponent<Renderer>();
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		/// <summary>Toggling a MonoBehaviour on an active object calls OnEnable / OnDisable.</summary>
		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && !destroyed) PlayerLoop.EnabledChanged(mb);
			}
		}
		public bool isActiveAndEnabled => m_Enabled && go != null && go.activeInHierarchy;
	}
}
