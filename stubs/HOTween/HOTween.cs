// Stand-in for HOTween: linear tweens of a field or property by name on the simulated clock.
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInQuad,
		EaseOutQuad,
		EaseInOutQuad
	}

	public enum CallbackType
	{
		OnComplete
	}

	public static class HOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();

		static HOTween()
		{
			Host.Frame += Advance;
			Host.Resetting += tweens.Clear;
		}

		public static Tweener To(object target, float duration, string propName, object endVal)
		{
			return To(target, duration, new TweenParms().Prop(propName, endVal, false));
		}

		public static Tweener To(object target, float duration, string propName, object endVal, bool isRelative)
		{
			return To(target, duration, new TweenParms().Prop(propName, endVal, isRelative));
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener tweener = new Tweener(target, duration, parms);
			tweens.Add(tweener);
			return tweener;
		}

		internal static void Remove(Tweener tweener)
		{
			tweens.Remove(tweener);
		}

		static void Advance()
		{
			foreach (Tweener tweener in tweens.ToArray())
			{
				if (!tweener.Step(Time.deltaTime))
				{
					tweens.Remove(tweener);
				}
			}
		}
	}

	public class TweenParms
	{
		internal List<TweenProp> props = new List<TweenProp>();
		internal float delay;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string propName, object endVal, bool isRelative)
		{
			props.Add(new TweenProp(propName, endVal, isRelative));
			return this;
		}

		/// <summary>
		/// The ease type is ignored in this stub, so every tween runs linearly, unlike HOTween,
		/// which shapes the motion by the chosen ease.
		/// </summary>
		public TweenParms Ease(EaseType easeType)
		{
			return this;
		}

		public TweenParms Delay(float delay)
		{
			this.delay = delay;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function)
		{
			onComplete = function;
			return this;
		}
	}

	public class Tweener
	{
		object target;
		float duration;
		float delay;
		float elapsed;
		bool started;
		bool killed;
		List<TweenProp> props = new List<TweenProp>();
		TweenDelegate.TweenCallback onComplete;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			delay = parms.delay;
			onComplete = parms.onComplete;
			foreach (TweenProp prop in parms.props)
			{
				props.Add(new TweenProp(prop.name, prop.value, prop.relative));
			}
		}

		public bool isComplete { get; private set; }

		public void Kill()
		{
			killed = true;
			HOTween.Remove(this);
		}

		public void ApplyCallback(CallbackType callbackType, TweenDelegate.TweenCallback callback)
		{
			onComplete = callback;
		}

		internal bool Step(float deltaTime)
		{
			if (killed || target == null || target is UnityEngine.Object && (UnityEngine.Object)target == null)
			{
				return false;
			}
			elapsed += deltaTime;
			if (elapsed < delay)
			{
				return true;
			}
			if (!started)
			{
				started = true;
				foreach (TweenProp prop in props)
				{
					prop.Begin(target);
				}
			}
			float time = elapsed - delay;
			float t = time >= duration - 0.0001f ? 1f : time / duration;
			foreach (TweenProp prop in props)
			{
				prop.Apply(target, t);
			}
			if (t < 1f)
			{
				return true;
			}
			isComplete = true;
			if (onComplete != null)
			{
				onComplete();
			}
			return false;
		}
	}

	class TweenProp
	{
		internal string name;
		internal object value;
		internal bool relative;
		PropertyInfo property;
		FieldInfo field;
		object start;
		object end;

		internal TweenProp(string name, object value, bool relative)
		{
			this.name = name;
			this.value = value;
			this.relative = relative;
		}

		internal void Begin(object target)
		{
			property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (property == null)
			{
				field = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
				if (field == null)
				{
					throw new System.MissingMemberException(target.GetType().Name, name);
				}
			}
			start = property != null ? property.GetValue(target) : field.GetValue(target);
			end = start is int ? System.Convert.ToInt32(value) : start is float ? System.Convert.ToSingle(value) : value;
			if (relative)
			{
				end = Lerp(start, end, 1f, true);
			}
		}

		internal void Apply(object target, float t)
		{
			object current = t >= 1f ? end : Lerp(start, end, t, false);
			if (property != null)
			{
				property.SetValue(target, current);
			}
			else
			{
				field.SetValue(target, current);
			}
		}

		// With add set, returns a + b; otherwise the point t of the way from a to b.
		static object Lerp(object a, object b, float t, bool add)
		{
			if (a is float)
			{
				float fa = (float)a;
				float fb = (float)b;
				return add ? fa + fb : fa + (fb - fa) * t;
			}
			if (a is int)
			{
				int ia = (int)a;
				int ib = (int)b;
				return add ? ia + ib : (int)System.Math.Round(ia + (ib - ia) * t);
			}
			if (a is Vector3)
			{
				Vector3 va = (Vector3)a;
				Vector3 vb = (Vector3)b;
				return add ? va + vb : va + (vb - va) * t;
			}
			if (a is Color)
			{
				Color ca = (Color)a;
				Color cb = (Color)b;
				float k = add ? 1f : t;
				float s = add ? 1f : 1f - t;
				return new Color(ca.r * s + cb.r * k, ca.g * s + cb.g * k, ca.b * s + cb.b * k, ca.a * s + cb.a * k);
			}
			throw new System.NotSupportedException("HOTween stand-in cannot tween " + a.GetType().Name);
		}
	}
}
