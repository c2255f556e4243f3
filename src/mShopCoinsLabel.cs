/*
 * Shows the saved coin balance, refreshing when enabled and whenever an "UpdateCoinsLabel" event
 * is dispatched.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class mShopCoinsLabel : MonoBehaviour {
	
	public UILabel label;
	
	private void Start () {
		DispatcherSystem.AddEventListener("UpdateCoinsLabel", UpdateText);
	}
	
	private void OnEnable () {
		UpdateText();
	}
	
	private void UpdateText () {
		label.text = ObscuredPrefs.GetInt("Coins", 0) + " " + Localization.Get("Coins");
	}
}
