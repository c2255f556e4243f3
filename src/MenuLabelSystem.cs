/*
 * Switches the menu between its panels and a single message label by moving one or the other 1500
 * units to the right. It also downloads a version number and shows the update panel in place of
 * the panels when that number is greater than the local bundle code.
 */
using UnityEngine;
using System.Collections;

public class MenuLabelSystem : MonoBehaviour
{
	#region Variables
	public Transform panels;
	public UILabel label;
	public Transform updatePanel;

	public static MenuLabelSystem instance;
	#endregion

	#region MonoBehaviour Functions
	void Awake()
	{
		instance = this;
	}
	#endregion

	#region Public Functions
	public void ShowLabel(string text)
	{
		label.width = 232;

		label.text = text;

		label.transform.localPosition = Vector3.zero;
		panels.localPosition = Vector3.right * 1500;
	}

	public void HideLabel()
	{
		label.transform.localPosition = Vector3.right * 1500;
		panels.localPosition = Vector3.zero;
	}

	public void CheckGameVersion()
	{
		StartCoroutine("GetNewVersion");
	}
	#endregion

	#region Private Functions
	private IEnumerator GetNewVersion()
	{
		WWW www = new WWW("https://updates.example/PropHunt/Version.txt");
		
		yield return www;
		
		// The downloaded text must be a plain integer; int.Parse throws on anything else, which
		// ends the coroutine with the panels unchanged.
		if(VersionManager.bundleVersionCode < int.Parse(www.text))
		{
			panels.localPosition = Vector3.right * 1500;
			
			updatePanel.localPosition = Vector3.zero;
		}
	}
	#endregion
}
