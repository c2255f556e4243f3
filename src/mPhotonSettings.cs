using UnityEngine;

public class mPhotonSettings : MonoBehaviour {
	
	public static mPhotonSettings instance;
	
	private void Start () {
		instance = this;
		
		// Clients follow the master's level load after they join a room.
		PhotonNetwork.automaticallySyncScene = true;
		
		if (!PhotonNetwork.connected) {
			// Only clients with the same bundle version are matched together.
			PhotonNetwork.ConnectUsingSettings(VersionManager.bundleVersion);
		}
	}
	
	public void OnJoinRoom (RoomInfo room) {
		PhotonNetwork.playerName = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("Nick");
		
		PhotonNetwork.JoinRoom(room.name);
	}
	
	public void OnCreateRoom (string name, int maxPlayers, ExitGames.Client.Photon.Hashtable properties) {
		PhotonNetwork.playerName = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("Nick");
		
		PhotonNetwork.CreateRoom(name, true, true, maxPlayers, properties, RoomCustomPropertiesStatic.lobbyProperties);
	}
	
	// The creator loads the room's map; clients who join follow it.
	private void OnCreatedRoom () {
		Application.LoadLevel(RoomCustomPropertiesStatic.GetMapName(PhotonNetwork.room));
	}
}
