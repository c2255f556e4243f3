// Stand-in for NGUI: TweenAlpha and TweenScale components that run over frames in their Update.
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
	public float from;
	public float to;
	public float duration;
	float mElapsed;
	bool mRunning;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (tween == null)
		{
			tween = go.AddComponent<TweenAlpha>();
		}
		UIWidget widget = go.GetComponent<UIWidget>();
		tween.from = widget != null ? widget.alpha : 1f;
		tween.to = alpha;
		tween.duration = duration;
		tween.mElapsed = 0f;
		tween.mRunning = true;
		if (duration <= 0f)
		{
			tween.Update();
		}
		return tween;
	}

	void Update()
	{
		if (!mRunning)
		{
			return;
		}
		mElapsed += Time.deltaTime;
		float t = mElapsed >= duration - 0.0001f ? 1f : mElapsed / duration;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = from + (to - from) * t;
		}
		mRunning = t < 1f;
	}
}

public class TweenScale : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration;
	float mElapsed;
	bool mRunning;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = go.GetComponent<TweenScale>();
		if (tween == null)
		{
			tween = go.AddComponent<TweenScale>();
		}
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.duration = duration;
		tween.mElapsed = 0f;
		tween.mRunning = true;
		if (duration <= 0f)
		{
			tween.Update();
		}
		return tween;
	}

	void Update()
	{
		if (!mRunning)
		{
			return;
		}
		mElapsed += Time.deltaTime;
		float t = mElapsed >= duration - 0.0001f ? 1f : mElapsed / duration;
		transform.localScale = from + (to - from) * t;
		mRunning = t < 1f;
	}
}
