/*
 * Checks at startup that every listed Android permission is granted, and enables the UIText
 * component only when all are. If any is missing, a native alert offers three choices: request the
 * permissions, quit, or open the settings screen. After a request, any denied entry shows the
 * alert again. When every entry is granted, a final alert asks for a restart and quits.
 */
using UnityEngine;
using Android.Runtime.Permissions;
using UnityEngine.Events;

public class AndroidPermissions : MonoBehaviour
{
    /// <summary>
    /// Checked and requested as one array, and results come back per entry in the same order.
    /// </summary>
    public string[] permissions = new string[] { "android.permission.READ_EXTERNAL_STORAGE", "android.permission.ACCESS_COARSE_LOCATION", "android.permission.INTERNET", "android.permission.ACCESS_NETWORK_STATE" };

    void Start()
    {
        if (!CheckPermissions())
        RequestPermissions();
    }

    void RequestPermissions()
    {
        AndroidNativeFunctions.ShowAlert(Localization.Get("To work the game requires permission, without them the game will not work"), "Game", Localization.Get("Permissions"), Localization.Get("Exit"), Localization.Get("Open Settings"), RequestPermissionsResult);
    }

    /// <summary>
    /// Neutral opens settings and re-shows the alert straight away, without waiting for the user to
    /// come back from settings.
    /// </summary>
    void RequestPermissionsResult(DialogInterface result)
    {
        switch (result)
        {
            case DialogInterface.Positive:
                AndroidRuntimePermissions.RequestPermissionsAsync(permissions, RequestPermissionsAsync);
                break;
            case DialogInterface.Negative:
                Application.Quit();
                break;
            case DialogInterface.Neutral:
                AndroidRuntimePermissions.OpenSettings();
                RequestPermissions();
                break;
        }
    }

    /// <summary>
    /// A single entry that is not Granted sends the user back to the alert.
    /// </summary>
    void RequestPermissionsAsync(string[] per, AndroidRuntimePermissions.Permission[] res)
    {
        bool restart = false;
        for (int i = 0; i < res.Length; i++)
        if (res[i] != AndroidRuntimePermissions.Permission.Granted)
        restart = true;

        if (restart)
            RequestPermissions();
        else
            AndroidNativeFunctions.ShowAlert(Localization.Get("Restart the game"), "Block Strike", Localization.Get("Exit"), string.Empty, string.Empty, delegate (DialogInterface r) { Application.Quit(); });
    }

    /// <summary>
    /// Returns false at the first entry that is not granted. An empty result array counts as all
    /// granted.
    /// </summary>
    bool CheckPermissions()
    {
        AndroidRuntimePermissions.Permission[] result = AndroidRuntimePermissions.CheckPermissions(permissions);
        for (int i = 0; i < result.Length; i++)
        if (result[i] != AndroidRuntimePermissions.Permission.Granted)
        {
            return false;
        }
        GetComponent<UIText>().enabled = true;
        return true;
    }
}
