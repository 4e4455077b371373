// Stand-in for NGUI 3's tweens: UITweener and TweenPosition, TweenScale, TweenRotation,
// TweenAlpha, TweenColor. Each moves its value from `from` to `to` over `duration` after `delay`
// with an easing method and a style (once, loop, ping-pong), and runs onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// <summary>
	/// Unlike NGUI 3's UITweener.Method, which also has BounceIn, this stub has no BounceIn.
	/// </summary>
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mWait;

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if(!mStarted) { mStarted = true; mWait = delay; }
		else if(mWait > 0f) mWait -= delta;
		if(mWait > 0f) return;

		mFactor += (duration > 0f ? delta / duration : 1000f) * mDirection;
		if(style == Style.Loop)
		{
			if(mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if(style == Style.PingPong)
		{
			if(mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
			else if(mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
			mFactor = Mathf.Clamp01(mFactor);
		}

		if(style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			enabled = false;
			// Handlers added while these run stay for the next finish.
			EventDelegate.Execute(new List<EventDelegate>(onFinished));
			if(eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else Sample(mFactor);
	}

	/// <summary>
	/// Unlike NGUI, which then passes the eased value through the tweener's animationCurve, this
	/// stub has no curve and hands the eased value straight to OnUpdate.
	/// </summary>
	void Sample(float factor)
	{
		float v = factor;
		switch(method)
		{
			case Method.EaseIn: v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v)); break;
			case Method.EaseOut: v = Mathf.Sin(0.5f * Mathf.PI * v); break;
			case Method.EaseInOut: v = v - Mathf.Sin(2f * Mathf.PI * v) / (2f * Mathf.PI); break;
			case Method.BounceOut: v = Bounce(v); break;
		}
		OnUpdate(v);
	}

	// Reaches 1, then bounces back up to it three times, each hop lower.
	static float Bounce(float t)
	{
		if(t < 1f / 2.75f) return 7.5625f * t * t;
		if(t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if(t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	protected abstract void OnUpdate(float factor);

	void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	// Back to the start of the current direction; the delay applies again.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if(comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}

	protected void FinishAtOnce()
	{
		if(duration > 0f) return;
		Sample(1f);
		enabled = false;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f) { transform.localPosition = from + (to - from) * f; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.FinishAtOnce();
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f) { transform.localScale = from + (to - from) * f; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.FinishAtOnce();
		return comp;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Euler(from + (to - from) * f); }

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = go.transform.localRotation.eulerAngles;
		comp.to = rot.eulerAngles;
		comp.FinishAtOnce();
		return comp;
	}
}

// Fades the object's widget, or its panel when it has no widget.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float current
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if(w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if(w != null) { w.alpha = value; return; }
			UIPanel p = GetComponent<UIPanel>();
			if(p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float f) { current = from + (to - from) * f; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.current;
		comp.to = alpha;
		comp.FinishAtOnce();
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>
	/// This stub tints only a UIWidget on the same object and leaves anything else unchanged, while
	/// NGUI's TweenColor also tints a SpriteRenderer, a Light or a renderer's material.
	/// </summary>
	protected override void OnUpdate(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if(w != null) w.color = Color.Lerp(from, to, f);
	}
}
