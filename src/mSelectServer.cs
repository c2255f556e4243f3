/*
 * Records which of two server buttons was pressed as 0 or 1. The value -1 means none has been
 * chosen yet.
 */
using UnityEngine;

public class mSelectServer : MonoBehaviour {
	
	public static mSelectServer instance;
	
	public int selectServer = -1;
	
	private void Start () {
		instance = this;
	}
	
	public void OnSelectServer01 () {
		selectServer = 0;
	}
	
	public void OnSelectServer02 () {
		selectServer = 1;
	}
}
