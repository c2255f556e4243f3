/*
 * Checks that the options widgets read and write PlayerPrefs and, when marked as dispatchers, send
 * the UpdateOptions event. Settings opens the menu's Settings panel and returns the requested
 * component. Toggle builds a bare toggle whose tick label starts at alpha 0.5, so a later 1 or 0
 * shows that the toggle set it. Most tests first write a saved value, let the widget start, then
 * change it and read the prefs back.
 */
using System;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
	// The example menu's Settings panel, opened for the first time.
	static T Settings<T>() where T : Component
	{
		Ui.Load<mPanelSystem>("mMenu");
		Ui.Show("Settings");
		return (T)Game.FindComponent(typeof(T));
	}

	static NGUIToggle Toggle(string prefs, bool on, bool dispatcher)
	{
		NGUIToggle t = new GameObject(prefs).AddComponent<NGUIToggle>();
		t.prefsName = prefs;
		t.defaultBool = on;
		t.isDispatcher = dispatcher;
		// The tick starts at 0.5, neither on (1) nor off (0).
		t.tick = TestMenu.Label().gameObject;
		t.tick.GetComponent<UILabel>().alpha = 0.5f;
		return t;
	}

	static float Alpha(NGUIToggle t) => t.tick.GetComponent<UILabel>().alpha;

	[Fact]
	public void GraphicsSavesLevel()
	{
		PlayerPrefs.SetInt("Graphics", 3);
		GraphicsSystem g = Settings<GraphicsSystem>();
		Assert.Equal("3", g.label.text);
		// Slider 0 shows and saves level 1.
		g.slider.value = 0f;
		Assert.Equal("1", g.label.text);
		Assert.Equal(1, PlayerPrefs.GetInt("Graphics"));
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		// Only a test build applies the level at once.
		VersionManager.testVersion = true;
		g.slider.value = 1f;
		// Slider 1 maps to quality index 6.
		Assert.Equal(6, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void SensitivitySavesSteps()
	{
		PlayerPrefs.SetFloat("SensitivityXSlider", 0.5f);
		SensitivitySettings s = Settings<SensitivitySettings>();
		// Y, unsaved, stays at the slider's default and shows all the same.
		Assert.Equal("X: 5 Y: 10", s.labelX.text + " " + s.labelY.text);
		// Slider 0.5 gives step 5; the steps run from 1 at slider 0 to 10 at slider 1.
		Assert.Equal(5, PlayerPrefs.GetInt("Mouse X"));
		s.sliderY.value = 0f;
		Assert.Equal("Y: 1", s.labelY.text);
		Assert.Equal(1, PlayerPrefs.GetInt("Mouse Y"));
		// The raw slider value is saved next to the step.
		Assert.Equal(0f, PlayerPrefs.GetFloat("SensitivityYSlider", -1f));
	}

	[Fact]
	public void ToggleSavesAndDispatches()
	{
		int updates = 0;
		DispatcherSystem.AddEventListener("UpdateOptions", () => updates++);
		NGUIToggle t = Toggle("Sound", true, true);
		// Start reads the saved value, here none, so the default of on sets alpha 1.
		Host.Run(0.2f);
		Assert.Equal(1f, Alpha(t));
		Host.Send(t, "OnClick");
		Host.Run(0.2f);
		Assert.Equal(0f, Alpha(t));
		// Turning it off saves 0 and dispatches once.
		Assert.Equal(0, PlayerPrefs.GetInt("Sound", -1));
		Assert.Equal(1, updates);
		// A saved number other than 1 reads as off; without isDispatcher nothing is sent.
		PlayerPrefs.SetInt("Music", 2);
		NGUIToggle m = Toggle("Music", true, false);
		Host.Run(0.2f);
		Assert.Equal(0f, Alpha(m));
		Host.Send(m, "OnClick");
		// Turning it from off to on saves 1.
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		Assert.Equal(1, updates);
	}

	[Fact]
	public void ScrollViewSavesCenteredChild()
	{
		int updates = 0;
		DispatcherSystem.AddEventListener("UpdateOptions", () => updates++);
		Func<NGUIScrollView> view = () =>
		{
			GameObject go = new GameObject("Quality");
			// Built inactive, so the components are set up before the view starts.
			go.SetActive(false);
			for (int i = 0; i < 5; i++)
			{
				new GameObject(i.ToString()).transform.parent = go.transform;
			}
			NGUIScrollView s = go.AddComponent<NGUIScrollView>();
			s.mScript = go.AddComponent<UICenterOnChild>();
			s.prefsName = "Quality";
			s.isDispatcher = true;
			go.SetActive(true);
			Host.Run(0.2f);
			return s;
		};
		NGUIScrollView first = view();
		// Nothing saved: child 3 is centered, and that first centering saves nothing.
		Assert.Equal("3", first.mScript.centeredObject.name);
		Assert.False(PlayerPrefs.HasKey("Quality"));
		Assert.Equal(0, updates);
		// Centering child 1 saves index 1 and dispatches.
		first.mScript.CenterOn(first.transform.FindChild("1"));
		Assert.Equal(1, PlayerPrefs.GetInt("Quality"));
		Assert.Equal(1, updates);
		// A new view starts centered on the saved child.
		Assert.Equal("1", view().mScript.centeredObject.name);
	}

	[Fact]
	public void FpsMeterShowsRateUntilSwitchedOff()
	{
		FPSMeter f = new GameObject("FPS").AddComponent<FPSMeter>();
		f.label = TestMenu.Label();
		NGUIToggle t = Toggle("FPS Meter", true, true);
		Host.Run(0.6f);
		Assert.Equal("50.00 FPS", f.label.text);
		Host.Send(t, "OnClick");
		// Switching the toggle off hides the label at once.
		Assert.False(f.label.gameObject.activeSelf);
		// Saved off: hidden from the start.
		FPSMeter off = new GameObject("FPS").AddComponent<FPSMeter>();
		off.label = TestMenu.Label();
		Host.Run(0.6f);
		Assert.False(off.label.gameObject.activeSelf);
		// Hidden from the start, the label never shows a rate.
		Assert.Equal("", off.label.text);
	}

	[Fact]
	public void TouchButtonKeepsPlaceAndSize()
	{
		PlayerPrefsPlus.SetVector3("JumpPosition", new Vector3(50, 60, 0));
		PlayerPrefsPlus.SetVector3("JumpScale", Vector3.one * 1.65f);
		ChangeButtons b = new GameObject("Jump").AddComponent<ChangeButtons>();
		b.nameButton = "Jump";
		b.transform.localPosition = new Vector3(10, 20, 0);
		Host.Run(0.2f);
		// The saved place and size replace the ones set in the scene.
		Assert.Equal(new Vector3(50, 60, 0), b.transform.localPosition);
		Assert.Equal(Vector3.one * 1.65f, b.transform.localScale);
		b.transform.localPosition = new Vector3(70, 80, 0);
		// Ending a drag saves the current place.
		Host.Send(b, "OnDragDropEnd");
		Assert.Equal(new Vector3(70, 80, 0), PlayerPrefsPlus.GetVector3("JumpPosition"));
		// Past 1.7 the size wraps to 0.8.
		Host.Send(b, "OnDoubleClick");
		Assert.Equal(Vector3.one * 0.8f, PlayerPrefsPlus.GetVector3("JumpScale"));
		Host.Send(b, "OnDoubleClick");
		// 0.8 + 0.1: each double click grows the button by 0.1.
		Assert.Equal(Vector3.one * 0.9f, b.transform.localScale);
		DispatcherSystem.Dispatch("ChangeButtonDefault");
		// The default event restores the scene's place and saves size 1.
		Assert.Equal(new Vector3(10, 20, 0), b.transform.localPosition);
		Assert.Equal(Vector3.one, PlayerPrefsPlus.GetVector3("JumpScale"));
	}
}
