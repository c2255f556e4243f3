/*
 * Refreshes the local player's ping every 2 seconds. It also counts Jump presses and reports them
 * to an achievement every 60 seconds and on disable. A kill count is stored on whichever device
 * UpdateKills targets.
 */
using UnityEngine;
using Prime31;
using CodeStage.AntiCheat.ObscuredTypes;

public class RoundOthers : Photon.MonoBehaviour
{
	int jumper;

	public static RoundOthers instance;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		InvokeRepeating ("UpdatePing", 2f, 2f);
		InvokeRepeating ("UpdateJumper", 60f, 60f);
	}

	void OnDisable ()
	{
		if (PlayGameServices.isSignedIn ()) {
			PlayGameServices.incrementAchievement ("ACHIEVEMENT_JUMPER_ID", jumper);
		}
	}

	void Update ()
	{
		if (qInput.GetKeyDown ("Jump")) {
			jumper++;
		}
	}

	void UpdatePing ()
	{
		PlayerCustomPropertiesStatic.UpdatePing (PhotonNetwork.player);
	}

	void UpdateJumper ()
	{
		if (PlayGameServices.isSignedIn ()) {
			PlayGameServices.incrementAchievement ("ACHIEVEMENT_JUMPER_ID", jumper);
		}

		// The count resets even when not signed in, so jumps made while signed out are dropped.
		jumper = 0;
	}

	public void UpdateKills (int id)
	{
		// Only the player with this actor id receives the RPC, so the kill is saved on that
		// player's device.
		photonView.RPC ("PhotonUpdateKills", PhotonPlayer.Find (id));
	}

	[RPC]
	void PhotonUpdateKills ()
	{
		ObscuredPrefs.SetInt ("Kills", ObscuredPrefs.GetInt ("Kills") + 1);

		if (PlayGameServices.isSignedIn ()) {
			PlayGameServices.submitScore ("LEADERBOARD_KILLS_ID", ObscuredPrefs.GetInt ("Kills"), string.Empty);
			PlayGameServices.incrementAchievement ("ACHIEVEMENT_KILLS_ID", 1);
		}
	}
}
