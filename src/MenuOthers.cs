/*
 * Opens the app's store page or a community group page through Application.OpenURL.
 */
using UnityEngine;

public class MenuOthers : MonoBehaviour
{
	#region Public Functions
	public void DownloadNewVersion()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.rexetstudio.prophuntportable");
	}

	public void OpenGroup()
	{
		Application.OpenURL("https://community.example/group");
	}
#endregion
}
