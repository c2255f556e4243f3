/*
 * Handlers for the main menu's other buttons. It shows the app version, quits, opens external
 * pages, shares through the native Android share sheet, opens Play Game Services achievements and
 * leaderboards, and grants coins for a rewarded video.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class mOthers : MonoBehaviour {
	
	public UILabel versionLabel;
	
	public UILabel logo;
	
	private int clickLogo;
	
	private void Start () {
		versionLabel.text = VersionManager.bundleVersion;
	}
	
	public void OnExit () {		
		Application.Quit();
	}
	
	public void OpenVkontakte () {
		Application.OpenURL("https://vk.com/examplestudio");
	}
	
	public void OpenForum () {
		Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
	}
	
	public void OpenFacebook () {
		Application.OpenURL("https://twitter.com/ExampleStudio");
	}
	
	public void Share () {
		EtceteraAndroid.shareWithNativeShareIntent(Localization.Get("ShareText"), "Prop Hunt Portable", Localization.Get("Share"), null);
	}
	
	public void OnAchievements () {
		Prime31.PlayGameServices.showAchievements();
	}
	
	public void OnLeaderboard () {
		Prime31.PlayGameServices.showLeaderboards();
	}
	
	public void OnShowInterstitial () {
	}
	
	public void OnWatchVideo () {
		AdSystem.ShowRewardedVideo(FinishVideo, null);
	}
	
	private void FinishVideo () {
		// Adds 30 coins to the obscured saved balance by reading and then writing, so 120 becomes
		// 150.
		ObscuredPrefs.SetInt("Coins", ObscuredPrefs.GetInt("Coins") + 30);
	}
}
