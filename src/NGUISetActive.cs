/*
 * Turns on every Activate object, then turns off every Deactivate object, so one listed in both
 * ends inactive.
 */
using UnityEngine;

public class NGUISetActive : MonoBehaviour {

	public GameObject[] Activate; 
	public GameObject[] Deactivate;
	
	void OnClick()
	{
		for (int i = 0; i < Activate.Length; i++)
			NGUITools.SetActive(Activate[i], true);

		for (int i = 0; i < Deactivate.Length; i++)
			NGUITools.SetActive(Deactivate[i], false);
	}
}
