/*
 * Picks the UI language on start: the saved choice, or otherwise Russian or English from the
 * system language. A click toggles between the two, and the choice is saved.
 */
using UnityEngine;

public class mLanguage : MonoBehaviour {
	
	public UILabel label;
	
	private void Start () {
		// Key "1" marks that a language was already chosen once. The chosen value itself is stored
		// under "Language".
		if (PlayerPrefs.HasKey("1")) {
			Localization.language = PlayerPrefs.GetString("Language");
		}
		else
		{
			if (Application.systemLanguage == SystemLanguage.Russian) {
				Localization.language = "Russia";
			}
			else
			{
				Localization.language = "English";
			}
			
			PlayerPrefs.SetInt("1", 1);
		}
		
		if (Localization.language == "Russia") {
			label.text = "RUS";
		}
		else
		{
			label.text = "ENG";
		}
		
		PlayerPrefs.SetString("Language", Localization.language);
	}
	
	private void OnClick () {
		if (Localization.language == "Russia") {
			Localization.language = "English";
			label.text = "ENG";
		}
		else
		{
			Localization.language = "Russia";
			label.text = "RUS";
		}
		
		PlayerPrefs.SetString("Language", Localization.language);
	}
	
	/// <summary>
	/// Rebroadcasts localization changes through DispatcherSystem as an "OnLocalize" event.
	/// </summary>
	private void OnLocalize () {
		DispatcherSystem.Dispatch("OnLocalize");
	}
}
