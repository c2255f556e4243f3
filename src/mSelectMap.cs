/*
 * On click, passes the map to mDownloadMap.OnDownloadMap, whose callback calls OnCreateRoom with
 * the create-server name, max players and a hashtable of the map's name, URL and version.
 */
using UnityEngine;

public class mSelectMap : MonoBehaviour {
	
	// The map this row creates a room on.
	public MapClass map;
	
	[System.Serializable]
	public class MapClass {
		
		public string mapName;
		
		public string mapUrl;
		
		public int mapVersion;
		
	}
	
	private void OnClick () {
		mDownloadMap.OnDownloadMap(map, delegate () {
			mPhotonSettings.instance.OnCreateRoom(mCreateServer.instance.serverName.value, mCreateServer.instance.maxPlayers, RoomCustomPropertiesStatic.CreateRoomHashtable(PhotonNetwork.room, map.mapName, map.mapUrl, map.mapVersion));
		});
	}
}
