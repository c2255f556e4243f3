// Stand-in for Photon Unity Networking: a loopback server in the process with one local client.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered
}

public static class PhotonNetwork
{
	internal static readonly List<Room> rooms = new List<Room>();
	internal static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
	internal static readonly List<KeyValuePair<PhotonPlayer, GameObject>> spawned = new List<KeyValuePair<PhotonPlayer, GameObject>>();
	internal static List<Action> pending = new List<Action>();
	internal static int nextPlayerId;
	internal static int nextViewId;
	static PhotonPlayer local;
	static Room current;
	static bool isConnected;
	static string loading;

	public static bool automaticallySyncScene;

	static PhotonNetwork()
	{
		Forget();
		Host.Frame += Deliver;
		Host.LevelLoading += OnLevelLoading;
		Host.Resetting += () =>
		{
			Forget();
			PhotonServer.rpcLog.Clear();
			PhotonServer.rpcArgs.Clear();
			PhotonServer.latency = 0;
			PhotonServer.received = null;
		};
	}

	static void Forget()
	{
		rooms.Clear();
		views.Clear();
		spawned.Clear();
		pending.Clear();
		nextPlayerId = 1;
		nextViewId = 1;
		local = NewPlayer("", true);
		current = null;
		isConnected = false;
		loading = null;
		automaticallySyncScene = false;
	}

	static void Deliver()
	{
		if (pending.Count == 0)
			return;
		List<Action> now = pending;
		pending = new List<Action>();
		foreach (Action callback in now)
			callback();
	}

	static void OnLevelLoading(string level)
	{
		loading = level;
		if (automaticallySyncScene && isMasterClient)
			current.level = level;
	}

	internal static void Queue(string message, params object[] args)
	{
		pending.Add(() => Host.Broadcast(message, args));
	}

	internal static PhotonPlayer NewPlayer(string name, bool isLocal)
	{
		return new PhotonPlayer(nextPlayerId++, name, isLocal);
	}

	internal static void Join(PhotonPlayer p, Room r)
	{
		r.players.Add(p);
		p.room = r;
		if (r.master == null)
			r.master = p;
	}

	internal static void Leave(PhotonPlayer p)
	{
		Room r = p.room;
		r.players.Remove(p);
		p.room = null;
		if (r.master == p)
		{
			r.master = null;
			foreach (PhotonPlayer other in r.players)
			{
				if (r.master == null || other.id < r.master.id)
					r.master = other;
			}
			if (r == current && r.master != null && p != local)
				Queue("OnMasterClientSwitched", r.master);
		}
		if (r.players.Count == 0)
			rooms.Remove(r);
		if (p == local)
		{
			current = null;
			return;
		}
		for (int i = spawned.Count - 1; i >= 0; i--)
		{
			if (spawned[i].Key == p)
			{
				if (spawned[i].Value != null)
					UnityEngine.Object.Destroy(spawned[i].Value);
				spawned.RemoveAt(i);
			}
		}
		if (r == current)
			Queue("OnPhotonPlayerDisconnected", p);
	}

	internal static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, PhotonPlayer owner)
	{
		GameObject original = (GameObject)Resources.Load(prefabName);
		GameObject clone = Host.Instantiate(original, position, rotation, go =>
		{
			foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
			{
				view.id = nextViewId++;
				view.ownerPlayer = owner;
				views[view.id] = view;
			}
		});
		if (owner != null)
			spawned.Add(new KeyValuePair<PhotonPlayer, GameObject>(owner, clone));
		return clone;
	}

	static Room FindRoom(string roomName)
	{
		foreach (Room r in rooms)
		{
			if (r.roomName == roomName)
				return r;
		}
		return null;
	}

	public static bool connected
	{
		get { return isConnected; }
	}

	public static bool inRoom
	{
		get { return current != null; }
	}

	public static Room room
	{
		get { return current; }
	}

	public static PhotonPlayer player
	{
		get { return local; }
	}

	public static string playerName
	{
		get { return local.nick; }
		set { local.nick = value; }
	}

	public static PhotonPlayer[] playerList
	{
		get
		{
			if (current == null)
				return new PhotonPlayer[] { local };
			List<PhotonPlayer> list = new List<PhotonPlayer>(current.players);
			list.Sort((a, b) => a.id.CompareTo(b.id));
			return list.ToArray();
		}
	}

	public static PhotonPlayer[] otherPlayers
	{
		get
		{
			List<PhotonPlayer> list = new List<PhotonPlayer>(playerList);
			list.Remove(local);
			return list.ToArray();
		}
	}

	public static bool isMasterClient
	{
		get { return current != null && current.master == local; }
	}

	public static PhotonPlayer masterClient
	{
		get { return current == null ? null : current.master; }
	}

	public static int countOfPlayers
	{
		get
		{
			if (!isConnected)
				return 0;
			int count = 1;
			foreach (Room r in rooms)
				count += r == current ? r.players.Count - 1 : r.players.Count;
			return count;
		}
	}

	public static int countOfRooms
	{
		get { return isConnected ? rooms.Count : 0; }
	}

	/// <summary>
	/// Returns the local game clock; in PUN this is the server's shared timestamp, the same for
	/// every client in a room.
	/// </summary>
	public static double time
	{
		get { return Time.time; }
	}

	public static int GetPing()
	{
		return PhotonServer.latency;
	}

	/// <summary>
	/// gameVersion is ignored and no server is contacted; the two callbacks are queued for the next
	/// frame, where PUN waits on the network.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (isConnected)
			return false;
		isConnected = true;
		Queue("OnConnectedToPhoton");
		Queue("OnJoinedLobby");
		return true;
	}

	public static RoomInfo[] GetRoomList()
	{
		List<RoomInfo> list = new List<RoomInfo>();
		if (isConnected)
		{
			foreach (Room r in rooms)
			{
				if (!r.visible || r == current)
					continue;
				Hashtable listed = new Hashtable();
				foreach (string key in r.lobby ?? new string[0])
				{
					if (r.props.ContainsKey(key))
						listed[key] = r.props[key];
				}
				list.Add(new RoomInfo(r.roomName, listed) { max = r.max, count = r.players.Count });
			}
		}
		return list.ToArray();
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
	{
		if (!isConnected || current != null || FindRoom(roomName) != null)
		{
			Queue("OnPhotonCreateRoomFailed");
			return false;
		}
		current = new Room(roomName, customRoomProperties, maxPlayers, isVisible, isOpen) { lobby = propsToListInLobby };
		rooms.Add(current);
		Join(local, current);
		Queue("OnCreatedRoom");
		Queue("OnJoinedRoom");
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		Room r = FindRoom(roomName);
		if (!isConnected || current != null || r == null || !r.open || (r.max > 0 && r.players.Count >= r.max))
		{
			Queue("OnPhotonJoinRoomFailed");
			return false;
		}
		current = r;
		Join(local, r);
		pending.Add(() =>
		{
			loading = null;
			Host.Broadcast("OnJoinedRoom");
			if (automaticallySyncScene && current == r && r.level != null && r.level != (loading ?? Application.loadedLevelName))
				Application.LoadLevel(r.level);
		});
		return true;
	}

	public static bool LeaveRoom()
	{
		if (current == null)
			return false;
		Leave(local);
		Queue("OnLeftRoom");
		return true;
	}

	/// <summary>
	/// Removes the player at once and destroys their objects; PUN only asks that client to
	/// disconnect, so it leaves later.
	/// </summary>
	public static bool CloseConnection(PhotonPlayer kickPlayer)
	{
		if (!isMasterClient || kickPlayer == null || kickPlayer == local || kickPlayer.room != current)
			return false;
		Leave(kickPlayer);
		return true;
	}

	/// <summary>
	/// group is ignored and the object exists only in this process; PUN also sends the
	/// instantiation to the other players.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return Spawn(prefabName, position, rotation, local);
	}

	/// <summary>
	/// Any client may spawn it here and data is dropped; PUN allows this only on the master client
	/// and passes data on as instantiation data.
	/// </summary>
	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		return Spawn(prefabName, position, rotation, null);
	}
}
