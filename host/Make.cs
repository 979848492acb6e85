using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What the editor would hold, made in code: objects, buttons and labels for the scene builders,
/// and blank placeholders (no art) for the reference fields a scene leaves empty.
/// </summary>
public static class Make {

	static readonly List<GameObject> roots = new List<GameObject>();

	public static GameObject Obj(string name, Transform parent = null) {
		GameObject g = new GameObject(name);
		if (parent != null)
			g.transform.parent = parent;
		else
			roots.Add(g);
		return g;
	}

	public static GameObject Obj(string name, Transform parent, Vector3 localPosition) {
		GameObject g = Obj(name, parent);
		g.transform.localPosition = localPosition;
		return g;
	}

	public static T Child<T>(Transform parent, string name) where T : Component {
		return Obj(name, parent).AddComponent<T>();
	}

	public static UILabel Label(Transform parent, string name, string text = "") {
		UILabel label = Child<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	/// <summary>
	/// A tappable button that runs target.method when clicked, as an NGUI button wired in the
	/// editor.
	/// </summary>
	public static UIButton Button(Transform parent, string name, MonoBehaviour target, string method) {
		GameObject g = Obj(name, parent);
		g.AddComponent<BoxCollider>();
		UIButton button = g.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(target, method));
		return button;
	}

	/// <summary>
	/// Fills the empty reference fields of every game script built since the last call, inactive
	/// prefabs included: GameObjects and components become blank children named after the field,
	/// other assets blank assets, lists and arrays empty (never null, as Unity serializes them).
	/// Game scripts are not invented: a field of a game script type stays empty.
	/// </summary>
	public static void FillBlanks() {
		foreach (GameObject root in roots) {
			if (root == null)
				continue;
			foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true)) {
				if (mb.GetType().Assembly == typeof(Make).Assembly || mb.GetType().Assembly == typeof(UIButton).Assembly)
					continue;
				Fill(mb, mb.transform);
			}
		}
		roots.Clear();
	}

	static void Fill(MonoBehaviour target, Transform owner) {
		for (Type t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetCustomAttribute<NonSerializedAttribute>() != null || f.GetCustomAttribute<HideInInspector>() != null)
					continue;
				object value = f.GetValue(target);
				if (value is UnityEngine.Object o ? o != null : value != null)
					continue;
				object blank = Blank(f.FieldType, f.Name, owner);
				if (blank != null)
					f.SetValue(target, blank);
			}
		}
	}

	static object Blank(Type type, string name, Transform owner) {
		if (type == typeof(GameObject))
			return Obj(name, owner);
		if (type == typeof(Transform))
			return Obj(name, owner).transform;
		if (typeof(Component).IsAssignableFrom(type)) {
			if (type.Assembly != typeof(GameObject).Assembly && type.Assembly != typeof(UIButton).Assembly)
				return null;
			if (type == typeof(Collider))
				type = typeof(BoxCollider);
			else if (type == typeof(Renderer))
				type = typeof(MeshRenderer);
			else if (type.IsAbstract || type == typeof(UIRect) || type == typeof(UIWidget) || type == typeof(UIBasicSprite))
				type = typeof(UISprite);
			return Obj(name, owner).AddComponent(type);
		}
		if (type == typeof(AudioClip))
			return new AudioClip(name, 1f);
		if (type == typeof(Texture) || type == typeof(Texture2D))
			return new Texture2D(1, 1);
		if (type == typeof(Material))
			return new Material(Shader.Find(name));
		if (type == typeof(Shader))
			return Shader.Find(name);
		if (typeof(UnityEngine.Object).IsAssignableFrom(type))
			return Activator.CreateInstance(type, true);
		if (type.IsArray)
			return Array.CreateInstance(type.GetElementType(), 0);
		if (typeof(IList).IsAssignableFrom(type) && !type.IsAbstract)
			return Activator.CreateInstance(type);
		if (type.IsClass && type != typeof(string) && type.GetCustomAttribute<SerializableAttribute>() != null)
			return Activator.CreateInstance(type, true);
		return null;
	}
}
