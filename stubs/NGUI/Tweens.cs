// Stand-in for NGUI: TweenAlpha and TweenScale components that run over frames in their Update.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration;
	float mElapsed;
	bool mRunning;

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
		{
			tween = go.AddComponent<T>();
		}
		tween.duration = duration;
		tween.mElapsed = 0f;
		tween.mRunning = true;
		return tween;
	}

	// Applies the value the given share of the way from start to end.
	protected abstract void Apply(float t);

	void Update()
	{
		if (!mRunning)
		{
			return;
		}
		mElapsed += Time.deltaTime;
		// Progress is always linear and plays once in this stub; NGUI shapes it with the tweener's
		// animation curve and play style.
		float t = mElapsed >= duration - 0.0001f ? 1f : mElapsed / duration;
		Apply(t);
		mRunning = t < 1f;
	}

	protected void StartNow()
	{
		if (duration <= 0f)
		{
			Update();
		}
	}
}

public class TweenAlpha : UITweener
{
	public float from;
	public float to;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		UIWidget widget = go.GetComponent<UIWidget>();
		tween.from = widget != null ? widget.alpha : 1f;
		tween.to = alpha;
		tween.StartNow();
		return tween;
	}

	protected override void Apply(float t)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = from + (to - from) * t;
		}
	}
}

public class TweenScale : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.StartNow();
		return tween;
	}

	protected override void Apply(float t)
	{
		transform.localScale = from + (to - from) * t;
	}
}
