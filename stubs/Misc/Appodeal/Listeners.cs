// Stand-in for the Appodeal ads plug-in: the listener interfaces AdSystem implements.
namespace AppodealAds.Unity.Common
{
	public interface IInterstitialAdListener
	{
		void onInterstitialLoaded(bool isPrecache);
		void onInterstitialFailedToLoad();
		void onInterstitialShown();
		void onInterstitialClosed();
		void onInterstitialClicked();
		void onInterstitialExpired();
	}

	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded(bool isPrecache);
		void onRewardedVideoFailedToLoad();
		void onRewardedVideoShown();
		void onRewardedVideoClosed(bool isFinished);
		void onRewardedVideoFinished(double amount, string name);
		void onRewardedVideoExpired();
		void onRewardedVideoClicked();
	}
}
