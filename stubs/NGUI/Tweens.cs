// Stand-in for NGUI's tweens (NGUI UI library): IgnoreTimeScale, UITweener and TweenAlpha, run over the engine's simulated time.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float mLastRealTime = -1f;

	// Real (unscaled) seconds since the last call; the first call counts one frame.
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float delta = mLastRealTime < 0f ? Time.unscaledDeltaTime : now - mLastRealTime;
		mLastRealTime = now;
		return delta;
	}
}

public abstract class UITweener : IgnoreTimeScale
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public int tweenGroup;

	float mFactor;
	float mDirection = 1f;

	void Update()
	{
		float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		mFactor += duration > 0f ? mDirection * delta / duration : mDirection;
		if (style == Style.Loop && mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDirection = -mDirection;
		}
		if (style == Style.Once && (mFactor >= 1f || mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			// No finished callback or event is raised here, unlike NGUI, which notifies its
			// listeners when a tween ends.
			Sample(mFactor, true);
			// Unless sampling played it again, the finished tween switches off.
			if ((mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f)) enabled = false;
		}
		else Sample(mFactor, false);
	}

	/// <summary>
	/// The factor goes to OnUpdate unchanged apart from clamping, whereas NGUI's UITweener first
	/// shapes it by the tween's easing method and curve.
	/// </summary>
	public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}
	public void Reset()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.alpha = value;
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }
}
