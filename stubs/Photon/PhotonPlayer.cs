// Stand-in for Photon Unity Networking: players and rooms of the loopback server.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	internal string nick;
	internal readonly int id;
	internal readonly bool local;
	internal Room room;
	readonly Hashtable props = new Hashtable();

	internal PhotonPlayer(int id, string name, bool isLocal)
	{
		this.id = id;
		nick = name;
		local = isLocal;
	}

	public string name
	{
		get { return nick; }
	}

	public int ID
	{
		get { return id; }
	}

	public bool isLocal
	{
		get { return local; }
	}

	public bool isMasterClient
	{
		get { return room != null && room.master == this; }
	}

	public Hashtable customProperties
	{
		get { return props; }
	}

	/// <summary>
	/// Merges only into this table; in PUN the change also goes to the server and the other
	/// players.
	/// </summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		props.Merge(propertiesToSet);
	}

	public static PhotonPlayer Find(int ID)
	{
		Room current = PhotonNetwork.room;
		if (current != null)
		{
			foreach (PhotonPlayer p in current.players)
			{
				if (p.id == ID)
					return p;
			}
		}
		return null;
	}
}

public class RoomInfo
{
	internal readonly string roomName;
	internal readonly Hashtable props;
	internal int max;
	internal int count;

	public RoomInfo(string roomName, Hashtable properties)
	{
		this.roomName = roomName;
		props = properties ?? new Hashtable();
	}

	public string name
	{
		get { return roomName; }
	}

	public virtual int playerCount
	{
		get { return count; }
	}

	public int maxPlayers
	{
		get { return max; }
	}

	public Hashtable customProperties
	{
		get { return props; }
	}
}

public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal PhotonPlayer master;
	internal string level;
	internal bool visible;
	internal bool open;
	// The property names the lobby's room list shows (the rest stay inside the room).
	internal string[] lobby;

	internal Room(string roomName, Hashtable properties, int maxPlayers, bool isVisible, bool isOpen)
		: base(roomName, new Hashtable().Merge(properties))
	{
		max = maxPlayers;
		visible = isVisible;
		open = isOpen;
	}

	public override int playerCount
	{
		get { return players.Count; }
	}

	/// <summary>
	/// As with the player's properties, nothing is sent to the server or other clients, unlike PUN.
	/// </summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		props.Merge(propertiesToSet);
	}
}
