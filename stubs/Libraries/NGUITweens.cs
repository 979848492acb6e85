// Small working replacement for NGUI 3.x tweens (third-party UI library): UITweener, TweenPosition, TweenScale, TweenAlpha, TweenColor.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Linear tween advanced in Update; subclasses apply the value for a factor 0..1.</summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	/// <summary>The tween whose onFinished list is running.</summary>
	public static UITweener current;

	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mWait, mDuration, mAmountPerDelta = 1000f, mFactor;

	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	void OnDisable() { mStarted = false; }

	void Update()
	{
		if (!enabled) return;
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted) { mStarted = true; mWait = delay; }
		if (mWait > 0f) { mWait -= delta; return; }
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop) { if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor); }
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Finish();
		}
		else Sample(mFactor);
	}

	// Applies the final value, disables the tween and runs onFinished once.
	void Finish()
	{
		Sample(mFactor);
		enabled = false;
		UITweener before = current;
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = before; }
	}

	public void Sample(float factor) { OnUpdate(Mathf.Clamp01(factor)); }

	protected abstract void OnUpdate(float factor);

	public void Play() { Play(true); }
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	/// <summary>Back to the start of the current direction, value applied.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	/// <summary>Gets or adds the tween on go and sets it up to play forward once (caller then sets from/to).</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	// Shared end of the subclasses' Begin: with duration <= 0 the end value is set at once and onFinished runs.
	protected static T Started<T>(T comp) where T : UITweener
	{
		if (comp.duration <= 0f) { comp.mFactor = 1f; comp.Finish(); }
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void OnUpdate(float f) { value = from * (1f - f) + to * f; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition c = Begin<TweenPosition>(go, duration);
		c.from = c.value;
		c.to = pos;
		return Started(c);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float f) { value = from * (1f - f) + to * f; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale c = Begin<TweenScale>(go, duration);
		c.from = c.value;
		c.to = scale;
		return Started(c);
	}
}

/// <summary>Fades the UIRect (widget or panel) on the same object, or else the first one below it.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	UIRect mRect;

	UIRect rect
	{
		get
		{
			if (mRect == null) mRect = GetComponent<UIRect>();
			if (mRect == null) mRect = GetComponentInChildren<UIRect>();
			return mRect;
		}
	}

	public float value
	{
		get { return rect != null ? rect.alpha : 1f; }
		set { if (rect != null) rect.alpha = value; }
	}

	protected override void OnUpdate(float f) { value = Mathf.Lerp(from, to, f); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha c = Begin<TweenAlpha>(go, duration);
		c.from = c.value;
		c.to = alpha;
		return Started(c);
	}
}

/// <summary>Tweens the color of the UIWidget on the same object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	UIWidget mWidget;

	UIWidget widget { get { if (mWidget == null) mWidget = GetComponent<UIWidget>(); return mWidget; } }

	public Color value
	{
		get { return widget != null ? widget.color : Color.black; }
		set { if (widget != null) widget.color = value; }
	}

	protected override void OnUpdate(float f) { value = Color.Lerp(from, to, f); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor c = Begin<TweenColor>(go, duration);
		c.from = c.value;
		c.to = color;
		return Started(c);
	}
}
