/*
 * Each time the object is enabled, lists a name label for every other player in the room, reusing
 * hidden labels from the pool. Each label's GameObject is named with the player ID, so
 * OnSelectKick gets that ID as a string and starts a kick vote at most once per round.
 */
using UnityEngine;
using System.Collections.Generic;

public class KickGUISystem : MonoBehaviour
{
	public GameObject target;
	public int nextVoiteRound;
	public Transform parent;
	
	public List<GameObject> labels;
	
	public List<GameObject> pool = new List<GameObject>();

	void OnEnable()
	{
		ClearList();
		
		CreatePlayerList();
	}
	
	private void CreatePlayerList()
	{
		PhotonPlayer[] player = PhotonNetwork.playerList;
		
		for(int i = 0; i < player.Length; i++)
		{
			if(player[i].ID != PhotonNetwork.player.ID)
			{
				GameObject nextPlayer;
				if(pool.Count != 0)
				{
					nextPlayer = pool[pool.Count - 1];
					pool.RemoveAt(pool.Count - 1);
				}
				else
				{
					nextPlayer = (GameObject) Instantiate(target, Vector3.zero, Quaternion.identity);
				}
				
				nextPlayer.transform.parent = parent;
				nextPlayer.transform.localScale = Vector3.one;
				// The slot comes from the index in playerList, which counts the skipped local
				// player, so one 35-unit gap can appear. For example, index 2 sits at y = 160 − 70
				// = 90.
				nextPlayer.transform.localPosition = Vector3.up * (160 - 35 * i);
				
				nextPlayer.SetActive(true);
				nextPlayer.GetComponent<UILabel>().text = player[i].name;
				nextPlayer.name = player[i].ID.ToString();
				
				labels.Add(nextPlayer);
			}
		}
	}
	
	private void ClearList()
	{
		for(int i = 0; i < labels.Count; i++)
		{
			labels[i].SetActive(false);
			pool.Add(labels[i]);
		}
		
		labels.Clear();
	}
	
	public void OnSelectKick(string id)
	{
		// A vote is allowed only once the room's round is greater than the round recorded at the
		// last vote.
		if(RoomCustomPropertiesStatic.GetRound(PhotonNetwork.room) > nextVoiteRound)
		{
			PhotonPlayer player = PhotonPlayer.Find(int.Parse(id));
			
			// The player may have left since the list was built, so the list is rebuilt instead of
			// voting.
			if(player == null)
			{
				ClearList();
				
				CreatePlayerList();
			}
			else
			{
				nextVoiteRound = RoomCustomPropertiesStatic.GetRound(PhotonNetwork.room);
				
				KickSystem.instance.StartKickPlayer(player);
			}
		}
		else
		{
			EtceteraAndroid.showToast(Localization.Get("KickNextRound"), true);
		}
	}
}
