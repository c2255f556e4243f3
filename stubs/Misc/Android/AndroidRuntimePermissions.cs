// Stand-in for the Android runtime permissions plug-in: every permission is granted.
using System;

namespace Android.Runtime.Permissions
{
	public static class AndroidRuntimePermissions
	{
		public enum Permission
		{
			Denied,
			Granted,
			ShouldAsk
		}

		public static Permission[] CheckPermissions(string[] permissions)
		{
			return Array.ConvertAll(permissions, p => Permission.Granted);
		}

		/// <summary>
		/// This stub answers before returning; the plug-in answers after the permission prompt.
		/// </summary>
		public static void RequestPermissionsAsync(string[] permissions, Action<string[], Permission[]> callback)
		{
			callback(permissions, CheckPermissions(permissions));
		}

		public static void OpenSettings()
		{
			Console.WriteLine("[Android] open settings");
		}
	}
}
