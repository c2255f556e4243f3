/*
 * Shows a modal message with one button whose click runs the supplied callback. Showing hides all
 * menu panels and any simple label, and hiding can reopen a named panel.
 */
using UnityEngine;

public class mMessagePanel : MonoBehaviour {
	
	public Callback function;
	
	public GameObject messagePanel;
	public UILabel textLabel;
	public UILabel buttonLabel;
	
	public static bool isShowing;
	
	private static mMessagePanel instance;
	
	private void Awake () {
		instance = this;
	}
	
	public delegate void Callback ();
	
	public static void ShowMessagePanel(string text, string buttonText, Callback buttonFunction) {
		instance.messagePanel.SetActive(true);
		instance.textLabel.text = text;
		instance.buttonLabel.text = buttonText;
		
		isShowing = true;
		
		// The button handler calls whatever callback is stored here. Both hide overloads clear it.
		instance.function = buttonFunction;
		
		mPanelSystem.HideAll();
		
		if (mSimpleLabel.isShowing) mSimpleLabel.HideLabel();
	}
	
	public static void HideMessagePanel() {
		instance.messagePanel.SetActive(false);
		
		isShowing = false;
		
		instance.function = null;
	}
	
	public static void HideMessagePanel(string startNamePanel) {
		instance.messagePanel.SetActive(false);
		
		isShowing = false;
		
		instance.function = null;
		
		mPanelSystem.Show(startNamePanel);
	}
	
	public void OnButtonClick() {
		function();
	}
}
