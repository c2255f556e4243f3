using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Kick votes: each vote goes to the master, which kicks a player once more than half of the
/// other players have voted against it.
/// </summary>
public class KickSystem : Photon.MonoBehaviour
{
	// Voter IDs by the ID of the player voted against.
	private Dictionary<int, List<int>> votes = new Dictionary<int, List<int>>();

	public static KickSystem instance;

	void Awake()
	{
		instance = this;
	}

	public void StartKickPlayer(PhotonPlayer player)
	{
		photonView.RPC("PhotonKickVote", PhotonTargets.MasterClient, PhotonNetwork.player.ID, player.ID);
	}

	[RPC]
	void PhotonKickVote(int voter, int target)
	{
		PhotonPlayer player = PhotonPlayer.Find(target);

		if (player == null)
		{
			return;
		}

		if (!votes.ContainsKey(target))
		{
			votes[target] = new List<int>();
		}

		if (!votes[target].Contains(voter))
		{
			votes[target].Add(voter);
		}

		// Only the votes of players still in the room count.
		votes[target].RemoveAll(id => PhotonPlayer.Find(id) == null);

		if (votes[target].Count * 2 > PhotonNetwork.playerList.Length - 1)
		{
			votes.Remove(target);

			// Announced only when the connection was really closed (a vote against the master is refused).
			if (PhotonNetwork.CloseConnection(player))
			{
				RoundSystem.instance.OnSendStatusLine(player.name + " ", false, "Kicked");
			}
		}
	}
}
