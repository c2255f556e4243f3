/*
 * Shop entry for a skill with levels. The saved level under prefsName indexes coins to get the
 * next level's price, and Buy spends the coins, raises the level and refreshes the labels.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class mShopSkill : MonoBehaviour {
	
	public bool delete;
	
	public string prefsName;
	
	public ObscuredInt[] coins;
	
	public UILabel labelCoins;
	public UILabel labelPercent;
	
	public GameObject buyButton;
	
	public int selectLevel;
	
	private void Start () {
		
	}
	
	private void OnEnable () {
		UpdateSettings();
	}
	
	private void UpdateSettings () {
		selectLevel = ObscuredPrefs.GetInt(prefsName, 0);
		
		// A level equal to coins.Length means the skill is fully bought, so the buy button and
		// price hide. For example, with three prices, level 1 shows coins[1] and 1/3.
		if (selectLevel != coins.Length) {
			buyButton.SetActive(true);
			labelCoins.gameObject.SetActive(true);
			labelCoins.text = coins[selectLevel] + " " + Localization.Get("Coins");
			labelPercent.text = selectLevel.ToString() + "/" + coins.Length.ToString();
		}
		else
		{
			buyButton.SetActive(false);
			labelCoins.gameObject.SetActive(false);
			
			labelPercent.text = coins.Length.ToString() + "/" + coins.Length.ToString();
		}
	}
	
	public void Buy () {
		if (ObscuredPrefs.GetInt("Coins", 0) >= coins[selectLevel]) {
			ObscuredPrefs.SetInt("Coins", ObscuredPrefs.GetInt("Coins") - coins[selectLevel]);
			ObscuredPrefs.SetInt(prefsName, ObscuredPrefs.GetInt(prefsName, 0) + 1);
			// Tells coin labels to refresh with the new balance.
			DispatcherSystem.Dispatch("UpdateCoinsLabel");
			UpdateSettings();
		}
	}
}
