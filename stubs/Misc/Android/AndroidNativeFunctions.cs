// Stand-in for the Android native functions plug-in: toasts print, alerts print and wait for the host to press a button.
using System;

public enum DialogInterface
{
	Positive,
	Negative,
	Neutral
}

public static class AndroidNativeFunctions
{
	public static string lastToast;
	public static string alert;
	private static Action<DialogInterface> alertCallback;

	static AndroidNativeFunctions()
	{
		UnityEngine.Host.Resetting += delegate()
		{
			lastToast = null;
			alert = null;
			alertCallback = null;
		};
	}

	public static void ShowToast(string text)
	{
		lastToast = text;
		Console.WriteLine("[Toast] " + text);
	}

	public static string[] GetInstalledApps2()
	{
		return new string[0];
	}

	public static string GetAppName(string packageName)
	{
		return "";
	}

	public static void ShowAlert(string message, string title, string positiveButton, string negativeButton, string neutralButton, Action<DialogInterface> callback)
	{
		alert = title + ": " + message + " [" + positiveButton + "|" + negativeButton + "|" + neutralButton + "]";
		alertCallback = callback;
		Console.WriteLine("[Alert] " + alert);
	}

	// Host side: the player presses a button of the open alert; its callback runs once.
	public static void PressButton(DialogInterface button)
	{
		Action<DialogInterface> callback = alertCallback;
		alert = null;
		alertCallback = null;
		if (callback != null)
		{
			callback(button);
		}
	}
}
