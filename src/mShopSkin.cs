/*
 * Shop entry for one skin. It shows Selected, Select or a Buy price depending on the saved
 * selection and ownership flag. BuySelectSkin either selects an owned skin or, when coins suffice,
 * buys and selects it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class mShopSkin : MonoBehaviour {
	
	public bool delete;
	
	public ObscuredInt coins;
	
	public int skinSelect;
	
	public UILabel button;
	public UILabel coinsLabel;
	
	private void Start () {
		// Skin 0 is always marked owned, so it can be selected without paying.
		ObscuredPrefs.SetBool("BuySkin0", true);
		
		// Every skin entry listens for this event, so after any purchase or selection all entries
		// redraw their buttons.
		DispatcherSystem.AddEventListener("BuySelectSkin", UpdateSettings );
	}
	
	private void OnEnable () {
		UpdateSettings();
	}
	
	private void UpdateSettings () {
		
		// Selection is checked before ownership, so the current skin reads Selected even though it
		// is also owned.
		if (ObscuredPrefs.GetInt("SelectSkin", 0) == skinSelect) {
		
			button.gameObject.SetActive(false);
			coinsLabel.gameObject.SetActive(true);
			
			coinsLabel.text = Localization.Get("Selected");
		}
		else if (ObscuredPrefs.GetBool("BuySkin" + skinSelect, false) == true)
		{
			button.gameObject.SetActive(true);
			coinsLabel.gameObject.SetActive(false);
			
			button.text = Localization.Get("Select");
		}
		else
		{
			button.gameObject.SetActive(true);
			coinsLabel.gameObject.SetActive(true);
			
			button.text = Localization.Get("Buy");
			coinsLabel.text = coins + " " + Localization.Get("Coins");
		}
	}
	
	public void BuySelectSkin () {
		if (ObscuredPrefs.GetBool("BuySkin" + skinSelect, false)) {
			ObscuredPrefs.SetInt("SelectSkin", skinSelect);
		}
		else
		{
			if (ObscuredPrefs.GetInt("Coins", 0) >= coins) {
				ObscuredPrefs.SetInt("Coins", ObscuredPrefs.GetInt("Coins") - coins);
				ObscuredPrefs.SetInt("SelectSkin", skinSelect);
				ObscuredPrefs.SetBool("BuySkin" + skinSelect, true);
			}
		}
		
		// Both events are dispatched even when nothing changed, such as when there were too few
		// coins.
		DispatcherSystem.Dispatch("UpdateCoinsLabel");
		DispatcherSystem.Dispatch("BuySelectSkin");
	}
}
