using UnityEngine;
using AppodealAds.Unity.Api;
using Xunit;
using static AndroidNativeFunctions;
using static DialogInterface;

public class StartupTests : GameTest
{
	const string Ip = "api.ipify.org/index.html";
	int logos;

	public StartupTests()
	{
		Host.RegisterScene("Logo", 0, () => logos++);
	}

	// Packed address ranges: 1.0.0.0-1.255.255.255 and 192.168.0.0-192.168.255.255.
	static GDPR Gdpr(bool run = true)
	{
		GDPR g = new GameObject("GDPR").AddComponent<GDPR>();
		g.countries = new TextAsset("16777216-33554431\n3232235520-3232301055");
		if (run)
		{
			Host.Run(0.1f);
		}
		return g;
	}

	[Fact]
	public void GdprAsksInListedCountry()
	{
		Served.Run(() =>
		{
			Gdpr();
			Assert.StartsWith("Info: ", alert);
			PressButton(Negative);
			Assert.True(Application.isQuit);
			Assert.Equal(0, PlayerPrefs.GetInt("GDPR"));
			Assert.Equal(0, logos);
			Gdpr();
			PressButton(Positive);
			Assert.Equal(1, PlayerPrefs.GetInt("GDPR"));
			Assert.Equal(1, logos);
		}, Ip, "192.168.1.5");
	}

	[Fact]
	public void GdprSettledWithoutAsking()
	{
		Served.Run(() => Gdpr(), Ip, "8.8.8.8");
		Assert.Null(alert);
		Assert.Equal(1, PlayerPrefs.GetInt("GDPR"));
		Assert.Equal(1, logos);
		Gdpr(false);
		Host.Step();
		Assert.Equal(2, logos);
		// The address cannot be fetched: on to the logo, still unsettled.
		PlayerPrefs.DeleteKey("GDPR");
		Served.Run(() => Gdpr());
		Assert.Equal(3, logos);
		Assert.False(PlayerPrefs.HasKey("GDPR"));
	}

	[Fact]
	public void GdprWaitsForInternet()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		Served.Run(() =>
		{
			Gdpr();
			Assert.Contains("Please connect to the Internet", alert);
			PressButton(Positive);
			Assert.Contains("Please connect to the Internet", alert);
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			PressButton(Positive);
			Host.Run(0.1f);
			Assert.StartsWith("Info: ", alert);
		}, Ip, "1.2.3.4");
		// Connection lost during the fetch: asked again; Exit quits.
		Served.Run(() =>
		{
			Gdpr(false);
			Host.Step();
			Application.internetReachability = NetworkReachability.NotReachable;
			Host.Step();
		});
		Assert.Contains("Please connect to the Internet", alert);
		PressButton(Negative);
		Assert.True(Application.isQuit);
		Assert.Equal(0, logos);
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
