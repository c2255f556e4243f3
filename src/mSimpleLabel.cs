/*
 * Shows a single status label in place of the menu panels, optionally hiding it after a delay and
 * restoring a named panel. Every show or hide bumps a shared counter, and a delayed hide acts only
 * if the counter is unchanged. A newer show or hide therefore cancels any pending timer.
 */
using UnityEngine;

public class mSimpleLabel : MonoBehaviour {
	
	public UILabel label;
	
	private int score;
	
	public static bool isShowing;
	
	private static mSimpleLabel instance;
	
	private void Awake () {
		instance = this;
	}
	
	public static void ShowLabel (string text) {
		// Bumping the counter here cancels any timed hide from an earlier ShowLabel.
		instance.score++;
		
		mPanelSystem.HideAll();
		
		instance.label.gameObject.SetActive(true);
		instance.label.text = text;
		
		isShowing = true;
	}
	
	public static void ShowLabel (string text, float time, string startNamePanel) {
		instance.score++;
		
		int myScore = instance.score;
		
		mPanelSystem.HideAll();
		
		instance.label.gameObject.SetActive(true);
		instance.label.text = text;
		
		isShowing = true;
		
		vp_Timer.In(time, delegate () {
			// For example, if the label is shown at score 5 and another call makes it 6, this
			// timer does nothing.
			if (myScore == instance.score) {
				HideLabel(startNamePanel);
			}
			
		});
	}
	
	public static void HideLabel () {
		instance.score++;
		
		instance.label.gameObject.SetActive(false);
		isShowing = false;
	}
	
	public static void HideLabel (string startNamePanel) {
		instance.score++;
		
		mPanelSystem.Show(startNamePanel);
		
		instance.label.gameObject.SetActive(false);
		isShowing = false;
	}
	
	public static void HideLabel (string startNamePanel, float time) {
		instance.score++;
		
		int myScore = instance.score;
		
		vp_Timer.In(time, delegate () {
			if (myScore == instance.score) {
				// Acts only if the label is still visible when the timer fires.
				if (instance.label.gameObject.activeSelf == true) {
					mPanelSystem.Show(startNamePanel); 
			
					instance.label.gameObject.SetActive(false);
					isShowing = false;
				}
			}
		});
	}
}
