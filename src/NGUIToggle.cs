/*
 * Checkbox persisted as 1 or 0 in PlayerPrefs, with the tick faded in or out over 0.1 seconds.
 */
using UnityEngine;

public class NGUIToggle : MonoBehaviour {
	
	public string prefsName;
	public bool defaultBool;
	public bool isDispatcher;
	public GameObject tick;

	private bool isActive;

	void Start()
	{
		// Any stored value other than 1 reads as off.
		isActive = PlayerPrefs.GetInt(prefsName, defaultBool ? 1 : 0) == 1;
		TweenAlpha.Begin(tick, 0.1f, isActive ? 1f : 0f);
	}
	
	void OnClick()
	{
		isActive = !isActive;
		TweenAlpha.Begin(tick, 0.1f, isActive ? 1f : 0f);

		PlayerPrefs.SetInt(prefsName, isActive ? 1 : 0);
		if (isDispatcher)
			DispatcherSystem.Dispatch("UpdateOptions");
	}
}
