/*
 * Switches menu panels under one root. HideAll turns the root off. Show turns it on and activates
 * only the panel whose GameObject name matches, falling back to defaultPanel.
 */
using UnityEngine;

public class mPanelSystem : MonoBehaviour {
	
	public GameObject panelsRoot;
	public GameObject defaultPanel;
	public GameObject[] panels;
	
	private static mPanelSystem instance;
	
	private void Awake() {
		instance = this;
	}
	
	public static void HideAll () {
		instance.panelsRoot.SetActive(false);
	}
	
	public static void Show(string startNamePanel) {
		bool isDefault = false;
		
		instance.panelsRoot.SetActive(true);
		
		// Every panel is deactivated first so the previously shown one does not stay open.
		for(int i = 0; i < instance.panels.Length; i++)
		{
			instance.panels[i].SetActive(false);
		}
		
		for(int i = 0; i < instance.panels.Length; i++)
		{
			if (instance.panels[i].name == startNamePanel) {
				instance.panels[i].SetActive(true);
				isDefault = true;
				break;
			}
		}
		
		if (isDefault == false) {
			instance.defaultPanel.SetActive(true);
		}
	}
}
