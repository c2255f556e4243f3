/*
 * Extension methods store the round counter and round start time on a Room. They also read map
 * name, URL and version from a RoomInfo, so listed rooms can be inspected too. Missing keys give
 * an empty string or 0.
 */
using ExitGames.Client.Photon;
using System.Collections;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

static class RoomCustomPropertiesStatic
{
	public static void SetRound(this Room room, int round)
	{
		Hashtable props = new Hashtable();
		props["counterRound"] = round;
		room.SetCustomProperties(props);
	}
	
	public static int GetRound(this Room room)
	{
		object value;
		if (room.customProperties.TryGetValue("counterRound", out value))
			return (int)value;
		return 0;
	}
	
	public static void UpdateRound(this Room room)
	{
		int round = 0;
		object value;
		if (room.customProperties.TryGetValue("counterRound", out value))
			round = (int)value;
		// Built on the locally cached count: absent gives 1, 2 gives 3.
		round++;

		Hashtable props = new Hashtable();
		props["counterRound"] = round;
		room.SetCustomProperties(props);
	}
	
	public static string GetMapName(this RoomInfo room)
	{
		object value;
		if (room.customProperties.TryGetValue("mapName", out value))
			return (string)value;
		return string.Empty;
	}
	
	public static string GetMapUrl(this RoomInfo room)
	{
		object value;
		if (room.customProperties.TryGetValue("mapUrl", out value))
			return (string)value;
		return string.Empty;
	}
	
	public static int GetMapVersion(this RoomInfo room)
	{
		object value;
		if (room.customProperties.TryGetValue("mapVersion", out value))
			return (int)value;
		return 0;
	}
	
	/// <summary>
	/// The map properties of CreateRoomHashtable, which the lobby's room list shows.
	/// </summary>
	public static readonly string[] lobbyProperties = new string[] { "mapName", "mapUrl", "mapVersion" };
	
	/// <summary>
	/// Only builds and returns the map table; nothing is written to any room here.
	/// </summary>
	public static Hashtable CreateRoomHashtable(this RoomInfo room, string mapName, string url, int version)
	{
		Hashtable props = new Hashtable();
		props["mapName"] = mapName;
		props["mapUrl"] = url;
		props["mapVersion"] = version;
		return props;
	}
	
	public static void SetStartTimeRound(this Room room, float startTime)
	{
		Hashtable props = new Hashtable();
		// Stored as float, and GetStartTimeRound unboxes it as float, so another numeric type
		// under this key would throw on read.
		props["startTime"] = startTime;
		room.SetCustomProperties(props);
	}
	
	public static float GetStartTimeRound(this Room room)
	{
		object value;
		if (room.customProperties.TryGetValue("startTime", out value))
			return (float)value;
		return 0f;
	}
}
