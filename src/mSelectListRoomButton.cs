/*
 * One row in the room list. It shows a room's name, map and occupancy, and on click fetches that
 * room's map and then joins the room.
 */
using UnityEngine;

public class mSelectListRoomButton : MonoBehaviour {
	
	public UILabel serverName;
	
	public UILabel mapName;
	
	public UILabel maxPlayers;
	
	public UISprite backgroundSprite;
	
	private RoomInfo room;
	
	public void AddRoomInfo (RoomInfo r) {
		room = r;
		
		serverName.text = room.name;
		
		mapName.text = RoomCustomPropertiesStatic.GetMapName(room);
		
		maxPlayers.text = room.playerCount.ToString() + "/" + room.maxPlayers.ToString();
	}
	
	private void OnClick () {
		// Full rooms ignore clicks. Otherwise the map named in the room properties is downloaded
		// or loaded first, and the join runs from the completion callback.
		if (room.playerCount != room.maxPlayers) {
			mDownloadMap.OnDownloadMap(new mSelectMap.MapClass () {mapName = RoomCustomPropertiesStatic.GetMapName(room), mapUrl = RoomCustomPropertiesStatic.GetMapUrl(room), mapVersion = RoomCustomPropertiesStatic.GetMapVersion(room)}, delegate () {
				mPhotonSettings.instance.OnJoinRoom(room);
			});
		}
	}
}
