/*
 * Shows a statistics panel with hunters and props in two columns, opened by the "Stats" input and
 * closed by "CloseStats". While it is open, OnShow rebuilds the rows from PhotonNetwork.playerList
 * and schedules itself again after two seconds. Rows are never destroyed: OnClearList moves them
 * 1500 units right into a pool, and OnShow reuses pooled rows before creating new ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatisticsPlayersPanel : MonoBehaviour
{
#region Variables
	/// <summary>
	/// Props.
	/// </summary>
	public Transform propsLabel;
	/// <summary>
	/// The hunters.
	/// </summary>
	public Transform hunterLabel;
	/// <summary>
	/// The name of the server.
	/// </summary>
	public UILabel serverName;
	public UILabel players;
	public UILabel round;
	/// <summary>
	/// The player info.
	/// </summary>
	public GameObject playerInfo;
	/// <summary>
	/// The root.
	/// </summary>
	public GameObject root;

#region Private
	List<Transform> activeTransform = new List<Transform>();
	List<Transform> pool = new List<Transform>();
	
	bool isShow;
	#endregion
	#endregion

#region MonoBehaviour Display
	void Update()
	{
		if(qInput.GetKeyDown("Stats") && !isShow)
		{
			OnShow();
		}

		if(qInput.GetKeyDown("CloseStats") && isShow)
		{
			isShow = false;

			OnClearList();

			root.SetActive(false);
		}
	}
#endregion
	
#region Private Functions
	/// <summary>
	/// Raises the show event.
	/// </summary>
	private void OnShow()
	{
		// Timed refreshes reach this point with isShow already true, so root is activated only
		// when the panel opens.
		if(!isShow)
		{
			root.SetActive(true);
		}

		isShow = true;

		OnClearList();
		OnUpdateList();

		serverName.text = PhotonNetwork.room.name;

		players.text = Localization.Get("Players") + ": " +
			PhotonNetwork.room.playerCount + 
				"/" + PhotonNetwork.room.maxPlayers;

		round.text = Localization.Get("Round") + ": " + RoomCustomPropertiesStatic.GetRound(PhotonNetwork.room);

		PhotonPlayer[] pPlayer = PhotonNetwork.playerList;
		
		int hunter = 0;
		int prop = 0;
		
		for(int i = 0; i < pPlayer.Length; i++)
		{
			bool h = false;

			RoundSystem.Team t = PlayerCustomPropertiesStatic.GetTeam(pPlayer[i]);
			
			// Players whose team is neither Hunter nor Prop get no row.
			if(t != RoundSystem.Team.Hunter && t != RoundSystem.Team.Prop)
			{
				continue;
			}
			
			if(t == RoundSystem.Team.Hunter)
			{
				h = true;
			}
			
			Transform pos = null;
			if(pool.Count == 0)
			{
				GameObject playerLabel = (GameObject) Instantiate(playerInfo, Vector3.zero, Quaternion.identity);
				playerLabel.SetActive(true);
				playerLabel.GetComponent<StatisticsPlayerInfo>().OnSet(pPlayer[i]);
				pos = playerLabel.transform;
				
				if(h)
				{
					pos.parent = hunterLabel;
					hunter++;
				}
				else
				{
					pos.parent = propsLabel;
					prop++;
				}
				pos.localScale = Vector3.one;
				// Each counter is raised before it is used, so the first row of a column sits 20
				// units below its parent and each later row 20 further. For example, the third
				// prop is at y = −60.
				pos.localPosition = Vector3.down * 20 * (h ? hunter : prop);
				
				activeTransform.Add(pos);
			}
			else
			{
				// Pooled rows are still parked 1500 units to the right; the localPosition set
				// below brings them back into view.
				pos = pool[0];
				pool.RemoveAt(0);
				pos.GetComponent<StatisticsPlayerInfo>().OnSet(pPlayer[i]);
				
				if(h)
				{
					pos.parent = hunterLabel;
					hunter++;
				}
				else
				{
					pos.parent = propsLabel;
					prop++;
				}
				pos.localScale = Vector3.one;
				pos.localPosition = Vector3.down * 20 * (h ? hunter : prop);
				
				activeTransform.Add(pos);
			}
		}
	}

	/// <summary>
	/// Raises the remove list event.
	/// </summary>
	private void OnClearList()
	{
		if(activeTransform.Count != 0)
		{
			for(int i = 0; i < activeTransform.Count; i++)
			{
				activeTransform[i].localPosition = Vector3.right * 1500;
				pool.Add(activeTransform[i]);
			}
			
			activeTransform.Clear();
		}
	}
	
	/// <summary>
	/// Raises the update list event.
	/// </summary>
	private void OnUpdateList()
	{
		// The refresh runs only if the panel is still open. Each OnShow call schedules the next,
		// so the refreshes continue until isShow is cleared.
		vp_Timer.In(2, () =>
		{
			if(isShow)
			{
				OnShow();
			}
		});
	}
#endregion
}
