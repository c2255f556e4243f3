// Stand-in for Prime31 Etcetera (Android): toasts and the share sheet print.
using System;

public static class EtceteraAndroid
{
	public static string lastToast;

	static EtceteraAndroid()
	{
		UnityEngine.Host.Resetting += delegate() { lastToast = null; };
	}

	public static void showToast(string text, bool useShortDuration)
	{
		lastToast = text;
		Console.WriteLine("[Toast] " + text);
	}

	public static void shareWithNativeShareIntent(string text, string subject, string chooserText, string imagePath)
	{
		Console.WriteLine("[Share] " + subject + ": " + text);
	}
}
