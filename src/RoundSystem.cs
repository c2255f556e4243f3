using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the rounds of a map: every client creates its player here, and the master client starts
/// the rounds, picks the teams and ends a round when the clock runs out or a team is empty.
/// </summary>
public class RoundSystem : Photon.MonoBehaviour
{
	public enum RoundState
	{
		WaitPlayers,
		PlayRound,
		StopRound
	}
	public RoundState roundState;

	public enum Team
	{
		None,
		Hunter,
		Prop
	}

	public Transform spawnHunter;
	public Transform spawnProp;

	public string playerPrefab = "Player";
	// The pause between the end of a round and the next one.
	public float nextRoundDelay = 5;

	private float nextRoundTime;

	public static RoundSystem instance;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		spawnHunter = GameObject.Find("SpawnHunter").transform;
		spawnProp = GameObject.Find("SpawnProp").transform;

		DispatcherSystem.AddEventListener("HunterAttack", OnHunterAttack);

		PhotonNetwork.player.DeleteAll();
		PhotonNetwork.Instantiate(playerPrefab, Vector3.zero, Quaternion.identity, 0);

		// Someone who joins while a round is on watches until the next round.
		foreach (PhotonPlayer player in PhotonNetwork.otherPlayers)
		{
			if (player.GetTeam() != Team.None)
			{
				ControllerSystem.instance.SetActiveSpectateCamera(true, spawnHunter.position, Vector3.zero);
				NGUIRoundSystem.instance.ShowTimeConnectPlayer();
				break;
			}
		}
	}

	void Update()
	{
		if (PhotonNetwork.isMasterClient && roundState != RoundState.PlayRound && Time.time >= nextRoundTime && PhotonNetwork.playerList.Length >= 2)
		{
			StartRound();
		}
	}

	void StartRound()
	{
		PhotonNetwork.room.UpdateRound();
		PhotonNetwork.room.SetStartTimeRound((float)PhotonNetwork.time);

		// A random third of the players, at least one, hunt; the rest hide.
		List<PhotonPlayer> players = new List<PhotonPlayer>(PhotonNetwork.playerList);
		int hunters = Mathf.Max(1, players.Count / 3);

		for (int i = 0; players.Count > 0; i++)
		{
			PhotonPlayer player = players[Random.Range(0, players.Count)];
			players.Remove(player);
			player.SetTeam(i < hunters ? Team.Hunter : Team.Prop);
		}

		photonView.RPC("PhotonStartRound", PhotonTargets.All);
	}

	[RPC]
	void PhotonStartRound()
	{
		roundState = RoundState.PlayRound;
		DispatcherSystem.Dispatch("StartRound");

		NGUIRoundSystem.instance.StartRound();
		NGUIRoundSystem.instance.SetActiveHealthAndTime(true);

		ControllerSystem controller = ControllerSystem.instance;
		controller.DeactiveAll();

		if (PhotonNetwork.player.GetTeam() == Team.Hunter)
		{
			controller.SetActiveHunter(true, spawnHunter.position);
			// Hunters wait until the wait time is over.
			controller.SetMove(false);
		}
		else
		{
			controller.SetActiveProp(true, spawnProp.position);
		}
	}

	void OnHunterAttack()
	{
		ControllerSystem.instance.SetMove(true);
	}

	public void PropWin()
	{
		StopRound(Team.Prop);
	}

	void StopRound(Team winner)
	{
		nextRoundTime = Time.time + nextRoundDelay;

		photonView.RPC("PhotonStopRound", PhotonTargets.All, (int)winner);
	}

	[RPC]
	void PhotonStopRound(int winner)
	{
		roundState = RoundState.StopRound;
		DispatcherSystem.Dispatch("StopRound");

		ControllerSystem.instance.DeactiveAll();

		OnSendStatusLine(string.Empty, true, (Team)winner == Team.Hunter ? "HuntersWin" : "PropsWin");
	}

	/// <summary>
	/// The local player died: it leaves its team and watches from where it died.
	/// </summary>
	public void OnDead(Vector3 position)
	{
		PhotonNetwork.player.SetTeam(Team.None);
		PhotonNetwork.player.UpdateDeaths();

		ControllerSystem.instance.DeactiveAll();
		ControllerSystem.instance.SetActiveSpectateCamera(true, position, Vector3.zero);

		photonView.RPC("CheckTeams", PhotonTargets.MasterClient);
	}

	void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		if (PhotonNetwork.isMasterClient)
		{
			CheckTeams();
		}
	}

	/// <summary>
	/// The master ends the round when a team has nobody left.
	/// </summary>
	[RPC]
	void CheckTeams()
	{
		if (roundState != RoundState.PlayRound)
		{
			return;
		}

		int hunters = 0;
		int props = 0;

		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			Team team = player.GetTeam();

			if (team == Team.Hunter)
			{
				hunters++;
			}
			else if (team == Team.Prop)
			{
				props++;
			}
		}

		if (props == 0)
		{
			StopRound(Team.Hunter);
		}
		else if (hunters == 0)
		{
			StopRound(Team.Prop);
		}
	}

	/// <summary>
	/// Shows a status line, followed by the localized key when there is one; on this client only
	/// when isLocal, else on every client.
	/// </summary>
	public void OnSendStatusLine(string text, bool isLocal, string key)
	{
		if (isLocal)
		{
			PhotonStatusLine(text, key);
		}
		else
		{
			photonView.RPC("PhotonStatusLine", PhotonTargets.All, text, key);
		}
	}

	[RPC]
	void PhotonStatusLine(string text, string key)
	{
		if (!string.IsNullOrEmpty(key))
		{
			text += Localization.Get(key);
		}

		StatusGUISystem.instance.OnNewLine(text);
	}
}
