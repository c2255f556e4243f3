/*
 * Holds one map's name, URL and version, read from a JSON entry. On click it builds room
 * properties from them and the server name typed in the create-server menu, then hands the
 * resulting RoomInfo to MenuSystem to start the server.
 */
using UnityEngine;

public class MapSelect : MonoBehaviour
{
	public Boomlagoon.JSON.JSONObject json;

	public string mapName;
	public string mapUrl;
	public int mapVersion;
	
	public UILabel label;
	
	public void SetSettings(Boomlagoon.JSON.JSONObject map)
	{
		json = map;

		label.text = map.GetString("mapName");
		
		mapName = map.GetString("mapName");
		mapUrl = map.GetString("mapUrl");
		mapVersion = (int)map.GetNumber("mapVersion");

		name = "Map: " + mapName;
	}
	
	void OnClick()
	{
		ExitGames.Client.Photon.Hashtable customRoomProperties =
			RoomCustomPropertiesStatic.CreateRoomHashtable(PhotonNetwork.room, mapName, mapUrl, mapVersion);
		
		string serverName = MenuSystem.instance.createServer.serverName.text;
		
		RoomInfo room = 
			new RoomInfo(serverName, customRoomProperties);
	
		MenuSystem.instance.StartCreateServer(room);
	}
}
