// Stand-in for the Photon server side: the host adds other clients' rooms, players, objects and RPCs.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonServer
{
	public static List<string> rpcLog = new List<string>();
	// The arguments of each RPC in rpcLog, at the same index.
	public static List<object[]> rpcArgs = new List<object[]>();
	// The loopback's latency in milliseconds, as PhotonNetwork.GetPing() reports it.
	public static int latency;
	// Each RPC sent to another client's player, for the host that plays that client.
	public static System.Action<PhotonPlayer, PhotonView, string, object[]> received;

	public static RoomInfo AddRoom(string name, string level, int maxPlayers, Hashtable props, int players)
	{
		Room room = new Room(name, props, maxPlayers, true, true);
		room.level = level;
		// Listed in the lobby as the game's own rooms list them.
		room.lobby = new List<object>(room.props.Keys).ConvertAll(key => (string)key).ToArray();
		for (int i = 0; i < players; i++)
		{
			PhotonPlayer p = PhotonNetwork.NewPlayer("", false);
			p.nick = "Player" + p.ID;
			PhotonNetwork.Join(p, room);
		}
		PhotonNetwork.rooms.Add(room);
		return room;
	}

	public static PhotonPlayer AddPlayer(string name)
	{
		PhotonPlayer p = PhotonNetwork.NewPlayer(name, false);
		PhotonNetwork.Join(p, PhotonNetwork.room);
		PhotonNetwork.Queue("OnPhotonPlayerConnected", p);
		return p;
	}

	public static void RemovePlayer(PhotonPlayer player)
	{
		if (player.room != null)
			PhotonNetwork.Leave(player);
	}

	public static GameObject InstantiateFor(PhotonPlayer owner, string prefab, Vector3 position, Quaternion rotation)
	{
		return PhotonNetwork.Spawn(prefab, position, rotation, owner);
	}

	public static void RpcFrom(PhotonPlayer sender, PhotonView view, string method, params object[] args)
	{
		view.Execute(method, args);
	}
}
