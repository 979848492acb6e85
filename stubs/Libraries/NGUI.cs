// Small working replacement for NGUI 3.x (third-party UI library): widgets, panel, button, table, EventDelegate, NGUITools.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>Base of widgets and panels: alpha and anchors (anchors are kept as data; there is no layout pass).</summary>
public abstract class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
	}

	public AnchorPoint topAnchor = new AnchorPoint(), bottomAnchor = new AnchorPoint(),
		leftAnchor = new AnchorPoint(), rightAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }

	/// <summary>NGUI repositions the rect from its anchors; this stand-in has no layout, so it does nothing.</summary>
	public virtual void UpdateAnchors() { }

	public void Update() { UpdateAnchors(); }
}

public class UIWidget : UIRect
{
	Color mColor = Color.white;
	int mWidth = 100, mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public float aspectRatio = 1f;
	public int depth;
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	public string text = "";
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public int fontSize = 16;

	/// <summary>Plain estimate: width = text length * fontSize / 2, height = fontSize * lines.</summary>
	public void AssumeNaturalSize()
	{
		string t = text ?? "";
		width = t.Length * fontSize / 2;
		height = fontSize * (t.Split('\n').Length);
	}
}

public class UIBasicSprite : UIWidget
{
	float mFill = 1f;
	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

public static class UIDrawCall
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}

public class UIPanel : UIRect
{
	float mAlpha = 1f, mWidth = -1f, mHeight = -1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public int depth;
	/// <summary>View size; until set it is the screen size (NGUI's unclipped panel).</summary>
	public float width { get { return mWidth >= 0f ? mWidth : Screen.width; } set { mWidth = value; } }
	public float height { get { return mHeight >= 0f ? mHeight : Screen.height; } set { mHeight = value; } }

	public void Refresh() { }
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool mEnabled = true;

	/// <summary>Also enables or disables the object's collider, as NGUI does.</summary>
	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
		}
	}

	/// <summary>Click message (sent by the host after it sets UICamera.lastHit).</summary>
	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

public class UICamera : MonoBehaviour
{
	/// <summary>Hit of the last touch or click; the host sets it before sending OnClick.</summary>
	public static RaycastHit lastHit;
}

public class UITable : MonoBehaviour
{
	public float cellHeight = 100f;

	/// <summary>Lays the active children out in name order, one under another.</summary>
	public void Reposition()
	{
		var list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform c = transform.GetChild(i);
			if (c.gameObject.activeSelf) list.Add(c);
		}
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; i++) list[i].localPosition = new Vector3(0f, -i * cellHeight, 0f);
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { transform.localPosition = Vector3.zero; }
}

public static class NGUITools
{
	public static void SetActiveChildren(GameObject go, bool state)
	{
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) t.GetChild(i).gameObject.SetActive(state);
	}

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
}

/// <summary>A callback: a delegate, or a method found by name (private too) on a MonoBehaviour.</summary>
public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCall;

	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public EventDelegate(Callback call)
	{
		mCall = call;
		if (call != null) { mTarget = call.Target as MonoBehaviour; mMethodName = call.Method.Name; }
	}

	public MonoBehaviour target { get { return mTarget; } }
	public string methodName { get { return mMethodName; } }
	public bool isValid { get { return mCall != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

	// The target was set but has been destroyed since (Unity null).
	bool TargetDestroyed { get { return (object)mTarget != null && mTarget == null; } }

	public bool Execute()
	{
		if (TargetDestroyed) return false;
		if (mCall == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			for (Type t = mTarget.GetType(); t != null && mCall == null; t = t.BaseType)
			{
				MethodInfo mi = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (mi != null) mCall = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, mi, false);
			}
			if (mCall == null) Debug.LogError("EventDelegate: no method " + mTarget.GetType() + "." + mMethodName + "()");
		}
		if (mCall == null) return false;
		mCall();
		return true;
	}

	bool Matches(Callback call) { return mCall != null ? mCall.Equals(call) : (object)mTarget == call.Target && mMethodName == call.Method.Name; }

	/// <summary>Runs every valid delegate of the list (a copy, so handlers may change the list).</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
			if (d != null) d.Execute();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null) return null;
		foreach (EventDelegate d in list)
			if (d != null && d.Matches(callback)) return d;
		var ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list != null && ev != null && !list.Contains(ev)) list.Add(ev);
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		list.Clear();
		return Add(list, callback);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null) return false;
		int i = list.FindIndex(d => d != null && d.Matches(callback));
		if (i < 0) return false;
		list.RemoveAt(i);
		return true;
	}
}
