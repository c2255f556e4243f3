// Stand-in for the Appodeal ads plug-in: nothing ever loads, so nothing is shown.
using UnityEngine;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		public const int INTERSTITIAL = 1;
		public const int REWARDED_VIDEO = 2;

		public static IInterstitialAdListener interstitialListener;
		public static IRewardedVideoAdListener rewardedVideoListener;

		static Appodeal()
		{
			Host.Resetting += delegate()
			{
				interstitialListener = null;
				rewardedVideoListener = null;
			};
		}

		public static void initialize(string appKey, int adTypes)
		{
		}

		public static void disableNetwork(string network)
		{
		}

		/// <summary>
		/// Both listeners are only stored and never called in this stub, whereas Appodeal reports
		/// load, show and close events to them.
		/// </summary>
		public static void setInterstitialCallbacks(IInterstitialAdListener listener)
		{
			interstitialListener = listener;
		}

		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
		{
			rewardedVideoListener = listener;
		}

		public static bool isLoaded(int adTypes)
		{
			return false;
		}

		public static bool show(int adTypes)
		{
			return false;
		}
	}
}
