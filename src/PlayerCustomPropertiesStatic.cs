/*
 * Extension methods keep a player's team, ping and death count in Photon custom properties.
 * Setters send a table holding only their own keys, and getters return None or 0 when the key is
 * absent.
 */
using ExitGames.Client.Photon;
using System.Collections;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

static class PlayerCustomPropertiesStatic
{
	public static void SetTeam(this PhotonPlayer player, RoundSystem.Team team)
	{
		Hashtable props = new Hashtable();
		props["team"] = team;
		player.SetCustomProperties(props);
	}

	public static RoundSystem.Team GetTeam(this PhotonPlayer player)
	{
		object value;
		if (player.customProperties.TryGetValue("team", out value))
			return (RoundSystem.Team)(int)value;
		return RoundSystem.Team.None;
	}

	public static void UpdatePing(this PhotonPlayer player)
	{
		Hashtable props = new Hashtable();
		// The stored number is this client's own round-trip time, whichever player is passed.
		props["ping"] = PhotonNetwork.GetPing();
		player.SetCustomProperties(props);
	}

	public static int GetPing(this PhotonPlayer player)
	{
		object value;
		if (player.customProperties.TryGetValue("ping", out value))
			return (int)value;
		return 0;
	}

	public static void SetDeaths(this PhotonPlayer player, int deaths)
	{
		Hashtable props = new Hashtable();
		props["deaths"] = deaths;
		player.SetCustomProperties(props);
	}
	
	public static int GetDeaths(this PhotonPlayer player)
	{
		object value;
		if (player.customProperties.TryGetValue("deaths", out value))
			return (int)value;
		return 0;
	}

	public static void UpdateDeaths(this PhotonPlayer player)
	{
		int deaths = 0;
		object value;
		if (player.customProperties.TryGetValue("deaths", out value))
			deaths = (int)value;
		// Incremented from the locally cached value: absent gives 1, 4 gives 5.
		deaths++;

		Hashtable props = new Hashtable();
		props["deaths"] = deaths;
		player.SetCustomProperties(props);
	}

	public static void DeleteAll(this PhotonPlayer player)
	{
		Hashtable props = new Hashtable();
		// Ping is left as it was.
		props["team"] = RoundSystem.Team.None;
		props["deaths"] = 0;
		player.SetCustomProperties(props);
	}
}
