using UnityEngine;

public class mSelectMap : MonoBehaviour {
	
	[System.Serializable]
	public class MapClass {
		
		public string mapName;
		
		public string mapUrl;
		
		public int mapVersion;
		
	}
}
