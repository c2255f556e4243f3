using System;
using System.IO;
using UnityEngine;
using AppodealAds.Unity.Api;
using Xunit;
using static AndroidNativeFunctions;
using static DialogInterface;

public class StartupTests : GameTest
{
	const string Ip = "api.ipify.org/index.html";

	// The game's start scene (the shipped address ranges) while the address lookup serves address (null: it fails).
	static void Start(string address, Action run)
	{
		Game.Register();
		Served.Run(() =>
		{
			Application.LoadLevel(0);
			run();
		}, address == null ? new string[0] : new[] { Ip, address });
	}

	[Fact]
	public void ConsentAskedInListedRange()
	{
		Start("203.0.113.7", () => Host.Run(0.1f));
		Assert.StartsWith("Info: ", alert);
		PressButton(Negative);
		Assert.True(Application.isQuit);
		Assert.Equal(0, PlayerPrefs.GetInt("GDPR"));
		Assert.Equal("Start", Application.loadedLevelName);
		Start("203.0.113.7", () => Host.Run(0.1f));
		PressButton(Positive);
		Assert.Equal(1, PlayerPrefs.GetInt("GDPR"));
		Host.Run(1.1f);
		Assert.Equal("mMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ConsentSettledWithoutAsking()
	{
		Start("127.0.0.1", () => Host.Run(0.1f));
		Assert.Null(alert);
		Assert.Equal(1, PlayerPrefs.GetInt("GDPR"));
		Assert.Equal("Logo", Application.loadedLevelName);
		// Settled: on at once, with no lookup. The lookup fails: on, still unsettled.
		Start(null, Host.Step);
		Assert.Equal("Logo", Application.loadedLevelName);
		PlayerPrefs.DeleteKey("GDPR");
		Start(null, Host.Step);
		Assert.Equal("Start", Application.loadedLevelName);
		Host.Step();
		Assert.Equal("Logo", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("GDPR"));
	}

	[Fact]
	public void ConsentWaitsForInternet()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		Start("203.0.113.7", () =>
		{
			Host.Step();
			Assert.Contains("Please connect to the Internet", alert);
			PressButton(Positive);
			Assert.Contains("Please connect to the Internet", alert);
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			PressButton(Positive);
			Host.Run(0.1f);
		});
		Assert.StartsWith("Info: ", alert);
		// Connection lost during the lookup: asked again; Exit quits.
		Start(null, () =>
		{
			Host.Step();
			Application.internetReachability = NetworkReachability.NotReachable;
			Host.Step();
		});
		Assert.Contains("Please connect to the Internet", alert);
		PressButton(Negative);
		Assert.True(Application.isQuit);
		Assert.Equal("Start", Application.loadedLevelName);
	}

	// The engine gives the app focus once started: AdSystem scans the device's storage.
	[Fact]
	public void DeviceScanAtStart()
	{
		Start("127.0.0.1", () => Host.Run(1.5f));
		Assert.Equal("mMenu", Application.loadedLevelName);
		Assert.Empty(Host.errors);
		Assert.Null(lastToast);
		Assert.False(Application.isQuit);
		// A cheat tool's log that names this game.
		string app = Path.Combine(AppContext.BaseDirectory, "sdcard", "Android", "data", "tool");
		Directory.CreateDirectory(app + "/files");
		File.WriteAllText(app + "/files/last_run.log", "ProcessInfo " + VersionManager.bundleIdentifier);
		try
		{
			Host.Reset();
			Start("127.0.0.1", () => Host.Run(1.5f));
		}
		finally
		{
			Directory.Delete(app, true);
		}
		Assert.Equal("Detected", lastToast);
		Assert.True(Application.isQuit);
	}

	[Fact]
	public void Permissions()
	{
		GameObject go = new GameObject("Permissions");
		UIText text = go.AddComponent<UIText>();
		text.enabled = false;
		AndroidPermissions p = go.AddComponent<AndroidPermissions>();
		Host.Step();
		Assert.True(text.enabled);
		Assert.Null(alert);
		// The dialog a missing permission opens (the device here grants all).
		Host.Send(p, "RequestPermissions");
		PressButton(Neutral);
		Assert.EndsWith("[Permissions|Exit|Open Settings]", alert);
		PressButton(Positive);
		Assert.Contains(": Restart the game", alert);
		PressButton(Positive);
		Assert.True(Application.isQuit);
	}

	[Fact]
	public void RewardedVideo()
	{
		new GameObject("Ads").AddComponent<AdSystem>();
		Host.Step();
		string result = "";
		AdSystem.ShowRewardedVideo(() => result += "done", () => result += "failed");
		Host.Run(0.4f);
		Assert.Equal("", result);
		Host.Run(0.2f);
		Assert.Equal("failed", result);
		// No ad ever loads here: the service reports in the frame the video is asked for, before
		// the no-ad fallback; the first result clears both callbacks.
		Appodeal.rewardedVideoListener.onRewardedVideoFinished(10, "coins");
		AdSystem.ShowRewardedVideo(() => result += "done", () => result += "failed");
		Host.Run(0.6f);
		Assert.Equal("faileddone", result);
	}

	[Fact]
	public void MessageShownWhenMenuLoads()
	{
		TestMenu menu = new TestMenu();
		SendMessageToMenu.SendMessage("You were kicked");
		Application.LoadLevel("Menu");
		Host.Run(0.5f);
		Application.LoadLevel(1);
		menu.Find();
		Host.Run(0.4f);
		Assert.Equal("You were kicked", menu.label.text);
		Assert.True(menu.label.gameObject.activeSelf);
		Host.Run(3f);
		Assert.False(menu.label.gameObject.activeSelf);
		Assert.True(menu.root.activeSelf && menu.main.activeSelf);
		// Shown once only.
		Application.LoadLevel(1);
		menu.Find();
		Host.Run(0.5f);
		Assert.False(menu.label.gameObject.activeSelf);
	}
}
