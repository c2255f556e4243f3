/*
 * Restores the centered child from PlayerPrefs after a 0.1 second delay, then saves each newly
 * centered child's name as an int.
 */
using UnityEngine;

public class NGUIScrollView : MonoBehaviour
{
	public UICenterOnChild mScript;
	public string prefsName;
	public bool isDispatcher;
	
	private bool isStart;

	void Start()
	{
		vp_Timer.In(0.1f, () =>
		{
			mScript.CenterOn(transform.FindChild(PlayerPrefs.GetInt(prefsName, 3).ToString()));
			isStart = true;
		});
	}

	void OnEnable()
	{
		mScript.onFinished += OnFinished;
	}

	void OnDisable()
	{
		mScript.onFinished -= OnFinished;
	}
	
	void OnFinished()
	{
		if (!isStart)
			return;

		// Children must be named with integers; the restore defaults to child "3".
		int index = int.Parse(mScript.centeredObject.name);
		PlayerPrefs.SetInt(prefsName, index);
		if (isDispatcher)
			DispatcherSystem.Dispatch("UpdateOptions");
	}
}
