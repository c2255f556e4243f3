/*
 * Checks game helpers against the engine run by Host. The cases are tweens that finish over time
 * and call back, an atlas component copying tile and offset into a material on the next step, the
 * bad-word filter, and events dispatched by name.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnionAssets.FLE;
using UnityEngine;
using Xunit;

public class HelperTests : GameTest
{
	[Fact]
	public void TweensReachTargetsAndCallBack()
	{
		GameObject go = new GameObject("Label");
		UISprite w = go.AddComponent<UISprite>();
		go.transform.localPosition = new Vector3(1, 0, 0);
		int done = 0;
		nHOTween.AlphaTween(go, 0.5f, 0.2f, false, EaseType.Linear, 0, () => done++);
		nHOTween.HeightTween(go, 0.5f, 30, true, EaseType.Linear, 0, null);
		nHOTween.PositionTween(go, 0.4f, new Vector3(2, 0, 0), true, EaseType.Linear, 0.2f, () => done++);
		Host.Run(0.2f);
		Assert.Equal(new Vector3(1, 0, 0), go.transform.localPosition);
		Assert.Equal(0, done);
		// After this run 0.6 s have passed in all. The alpha tween (0.5 s) and the position tween
		// (0.2 s delay plus 0.4 s) have both ended, so both callbacks ran and x is 1 + 2 = 3.
		Host.Run(0.4f);
		Assert.Equal(0.2f, w.alpha, 3);
		Assert.Equal(50, w.height);
		Assert.Equal(new Vector3(3, 0, 0), go.transform.localPosition);
		Assert.Equal(2, done);
	}

	[Fact]
	public void AtlasSetsMaterial()
	{
		GameObject go = new GameObject("Sprite");
		Material m = new Material();
		go.AddComponent<Renderer>().material = m;
		AtlasSystem a = go.AddComponent<AtlasSystem>();
		a.tile = new Vector2(0.25f, 0.5f);
		a.offset = new Vector2(0.5f, 0);
		Host.Step();
		Assert.Equal(new Vector2(0.25f, 0.5f), m.GetTextureScale("_MainTex"));
		Assert.Equal(new Vector2(0.5f, 0), m.GetTextureOffset("_MainTex"));
		a.offset = new Vector2(0.75f, 0.5f);
		Host.Step();
		Assert.Equal(new Vector2(0.75f, 0.5f), m.GetTextureOffset("_MainTex"));
	}

	[Fact]
	public void BadWords()
	{
		Assert.True(BadWordSystem.Contains("You are an IDIOT"));
		Assert.False(BadWordSystem.Contains("hello there"));
		// "Stupid" (six letters from index 3) becomes six block characters, so the length stays
		// 10.
		string s = BadWordSystem.Replace("So Stupid!");
		Assert.Equal(10, s.Length);
		Assert.StartsWith("So ", s);
		Assert.EndsWith("!", s);
		Assert.All(s.Substring(3, 6), c => Assert.Contains(c, BadWordSystem.blockChars));
		Assert.Equal("hello there", BadWordSystem.Replace("hello there"));
	}

	[Fact]
	public void DispatchByName()
	{
		List<string> log = new List<string>();
		DispatcherSystem.AddEventListener("a", new EventHandlerFunction(() =>
		{
			log.Add("plain");
			DispatcherSystem.AddEventListener("a", new EventHandlerFunction(() => log.Add("late")));
		}));
		DispatcherSystem.AddEventListener("a", new DataEventHandlerFunction(e => log.Add("data " + e.name)));
		DispatcherSystem.AddEventListener("b", new EventHandlerFunction(() => log.Add("b")));
		DispatcherSystem.Dispatch("a");
		DispatcherSystem.Dispatch("none");
		Assert.Equal(new[] { "plain", "data a" }, log);
		// The listener added during the first dispatch runs only from this dispatch on, between
		// the plain listener that added it and the data listener.
		DispatcherSystem.Dispatch("a");
		Assert.Equal(new[] { "plain", "data a", "plain", "late", "data a" }, log);
	}
}
