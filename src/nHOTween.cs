/*
 * Static helpers that each start one HOTween tween on a GameObject. Targets are a UIWidget's
 * alpha, color, width or height; local position, rotation or scale; a full world pose copied from
 * another Transform; AudioSource volume; or a Camera's field of view or orthographic size. Every
 * helper applies the given ease and delay, and on completion runs the optional callback through
 * NGUI's EventDelegate.Execute. Nothing is returned, so callers cannot stop or query the tween.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core.Enums;
using System.Collections.Generic;
using UnityEngine;

public class nHOTween : MonoBehaviour
{
	public static void AlphaTween(GameObject go, float duration, float to, bool relative, EaseType anim, float delay, EventDelegate.Callback finished)
	{
		// The object needs a UIWidget, whose alpha is tweened by property name.
		UIWidget widget = go.GetComponent<UIWidget>();
		HOTween.To(widget, duration, new TweenParms().Prop("alpha", to, false).Ease(anim).Delay(delay).OnComplete(() =>
		{
			if (finished != null)
			{
				// The callback is wrapped in a one-item EventDelegate list for NGUI to run; a null
				// callback just lets the tween end.
				List<EventDelegate> list = new List<EventDelegate>();
				list.Add(new EventDelegate(finished));
				EventDelegate.Execute(list);
			}
		}));
	}
	
	public static void ColorTween(GameObject go, float duration, Color to, bool relative, EaseType anim, float delay, EventDelegate.Callback finished)
	{
		UIWidget widget = go.GetComponent<UIWidget>();
		// The widget color moves toward the target on all four channels.
		HOTween.To(widget, duration, new TweenParms().Prop("color", to, false).Ease(anim).Delay(delay).OnComplete(() =>
		{
			if (finished != null)
			{
				List<EventDelegate> list = new List<EventDelegate>();
				list.Add(new EventDelegate(finished));
				EventDelegate.Execute(list);
			}
		}));
	}
	
	public static void WidthTween(GameObject go, float duration, int to, bool relative, EaseType anim, float delay, EventDelegate.Callback finished)
	{
		UIWidget widget = go.GetComponent<UIWidget>();
		// Width is an int on the widget, so the target is an int as well.
		HOTween.To(widget, duration, new TweenParms().Prop("width", to, false).Ease(anim).Delay(delay).OnComplete(() =>
		{
			if (finished != null)
			{
				List<EventDelegate> list = new List<EventDelegate>();
				list.Add(new EventDelegate(finished));
				EventDelegate.Execute(list);
			}
		}));
	}
	
	public static void HeightTween(GameObject go, float duration, int to, bool relative, EaseType anim, float delay, EventDelegate.Callback finished)
	{
		UIWidget widget = go.GetComponent<UIWidget>();
		// With relative true the target is an offset: height 100 with a target of 20 ends at 120.
		HOTween.To(widget, duration, new TweenParms().Prop("height", to, relative).Ease(anim).Delay(delay).OnComplete(() =>
		{
			if (finished != null)
			{
				List<EventDelegate> list = new List<EventDelegate>();
				list.Add(new EventDelegate(finished));
				EventDelegate.Execute(list);
			}
		}));
	}
	
	public static void PositionTween(GameObject go, float duration, Vector3 to, bool relative, EaseType anim, float delay, EventDelegate.Callback finished)
	{
		// Local position is relative to the parent; with relative true, a target of (0, 10, 0)
		// moves the object up 10 units from where it starts.
		HOTween.To(go.transform, duration, new TweenParms().Prop("localPosition", to, relative).Ease(anim).Delay(delay).OnComplete(() =>
		{
			if (finished != null)
			{
				List<EventDelegate> list = new List<EventDelegate>();
				list.Add(new EventDelegate(finished));
				EventDelegate.Execute(list);
			}
		}));
	}
	
	public static void RotationTween(GameObject go, float duration, Vector3 to, bool relative, EaseType anim, float delay, EventDelegate.Callback finished)
	{
		// The three Euler angles are tweened as plain numbers, so one axis going from 350 to 10
		// turns back 340 degrees instead of forward 20.
		HOTween.To(go.transform, duration, new TweenParms().Prop("localEulerAngles", to, relative).Ease(anim).Delay(delay).OnComplete(() =>
		{
			if (finished != null)
			{
				List<EventDelegate> list = new List<EventDelegate>();
				list.Add(new EventDelegate(finished));
				EventDelegate.Execute(list);
			}
		}));
	}
		
	public static void ScaleTween(GameObject go, float duration, Vector3 to, bool relative, EaseType anim, float delay, EventDelegate.Callback finished)
	{
		// Local scale, so a parent's scale still multiplies the result.
		HOTween.To(go.transform, duration, new TweenParms().Prop("localScale", to, relative).Ease(anim).Delay(delay).OnComplete(() =>
		{
			if (finished != null)
			{
				List<EventDelegate> list = new List<EventDelegate>();
				list.Add(new EventDelegate(finished));
				EventDelegate.Execute(list);
			}
		}));
	}
	
	public static void TransformTween(GameObject go, float duration, Transform to, bool relative, EaseType anim, float delay, EventDelegate.Callback finished)
	{
		// World position and angles, but the target's local scale, are read once here; later
		// motion of the target Transform is not followed.
		TweenParms parms = new TweenParms()
			.Prop("position", to.position, relative)
			.Prop("eulerAngles", to.eulerAngles, relative)
			.Prop("localScale", to.localScale, relative)
			.Ease(anim)
			.Delay(delay);
		// All three properties share one tween, duration, ease and delay.
		HOTween.To(go.transform, duration, parms.OnComplete(() =>
		{
			if (finished != null)
			{
				List<EventDelegate> list = new List<EventDelegate>();
				list.Add(new EventDelegate(finished));
				EventDelegate.Execute(list);
			}
		}));
	}

	public static void VolumeTween(GameObject go, float duration, float to, bool relative, EaseType anim, float delay, EventDelegate.Callback finished)
	{
		// The object needs an AudioSource; its volume is tweened.
		AudioSource source = go.GetComponent<AudioSource>();
		HOTween.To(source, duration, new TweenParms().Prop("volume", to, relative).Ease(anim).Delay(delay).OnComplete(() =>
		{
			if (finished != null)
			{
				List<EventDelegate> list = new List<EventDelegate>();
				list.Add(new EventDelegate(finished));
				EventDelegate.Execute(list);
			}
		}));
	}

	public static void FieldOfViewTween(GameObject go, float duration, float to, bool relative, EaseType anim, float delay, EventDelegate.Callback finished)
	{
		Camera cam = go.GetComponent<Camera>();
		// Field of view is the vertical angle in degrees of a perspective camera.
		HOTween.To(cam, duration, new TweenParms().Prop("fieldOfView", to, relative).Ease(anim).Delay(delay).OnComplete(() =>
		{
			if (finished != null)
			{
				List<EventDelegate> list = new List<EventDelegate>();
				list.Add(new EventDelegate(finished));
				EventDelegate.Execute(list);
			}
		}));
	}
	
	public static void OrthographicSizeTween(GameObject go, float duration, float to, bool relative, EaseType anim, float delay, EventDelegate.Callback finished)
	{
		Camera cam = go.GetComponent<Camera>();
		// Orthographic size is half the view's vertical height in world units and only shows when
		// the camera is orthographic.
		HOTween.To(cam, duration, new TweenParms().Prop("orthographicSize", to, relative).Ease(anim).Delay(delay).OnComplete(() =>
		{
			if (finished != null)
			{
				List<EventDelegate> list = new List<EventDelegate>();
				list.Add(new EventDelegate(finished));
				EventDelegate.Execute(list);
			}
		}));
	}
}
