/*
 * Shows and hides the menu panels by moving them: local position zero puts a panel in view, and
 * 1500 units to the right parks it out of sight. OnLoadPanel parks every panel while a map loads.
 * OnLoadPanelError brings back only the main menu. Callers reach it through the static instance,
 * which is set in Start.
 */
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
	// Главное меню.
	public GameObject menu;
			// Панели.
	public GameObject startGame;
	public GameObject serverList;
	public GameObject createServer;
	public GameObject selectMap;
	
	public static UIPanelManager instance;
	
	private void Start()
	{
		instance = this;
	}
	
	// Падает панели.
	public void OnLoadPanel()
	{
		menu.transform.localPosition = Vector3.right * 1500;
		
		startGame.transform.localPosition = Vector3.right * 1500;
		serverList.transform.localPosition = Vector3.right * 1500;
		createServer.transform.localPosition = Vector3.right * 1500;
		selectMap.transform.localPosition = Vector3.right * 1500;	
	}
	
	// Такой же метод, но с другими панелями.
	public void OnLoadPanelError()
	{
		// Only the main menu returns to zero, while the submenus stay parked, so an error drops
		// the player back to the top level.
		menu.transform.localPosition = Vector3.zero;
		
		startGame.transform.localPosition = Vector3.right * 1500;
		serverList.transform.localPosition = Vector3.right * 1500;
		createServer.transform.localPosition = Vector3.right * 1500;
		selectMap.transform.localPosition = Vector3.right * 1500;
	}
}
