/*
 * Builds the room browser. UpdateList destroys the previous buttons and clones roomButton once per
 * room in Photon's room list into the scroll view. A timer that reschedules itself refreshes the
 * online player and room counts every two seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class mSelectList : MonoBehaviour {
	
	public GameObject roomButton;
	
	public UIScrollView root;
	
	public UILabel gamePlayers;
	
	public List<GameObject> roomList = new List<GameObject>();
	
	private static mSelectList instance;
	
	private void Start () {
		instance = this;
		GetCountOfPlayers();
	}
	
	private void GetCountOfPlayers () {
		// The timer callback calls this method again, forming an endless two-second polling loop.
		vp_Timer.In(2f, delegate () {
			gamePlayers.text = Localization.Get("InGame") + " " + PhotonNetwork.countOfPlayers + "\n" + Localization.Get("InGame2") + " " + PhotonNetwork.countOfRooms;
			GetCountOfPlayers();
		});
	}
	
	public void UpdateListClick () {
		UpdateList();
	}
	
	public static void UpdateList () {
		instance.ClearList();
		RoomInfo[] rooms = PhotonNetwork.GetRoomList();
		for(int i = 0; i < rooms.Length; i++)
		{
			GameObject room = (GameObject)Instantiate(instance.roomButton);
			room.transform.parent = instance.root.transform;
			room.transform.localScale = Vector3.one;
			room.SetActive(true);
			room.GetComponent<mSelectListRoomButton>().AddRoomInfo(rooms[i]);
			// Rows step down 35 units from y = 90: room 0 sits at 90, room 1 at 55 and room 2 at
			// 20.
			room.transform.localPosition = Vector3.up * (90 - 35 * i);
			instance.roomList.Add(room);
		}
	}
	
	public void UpdateDragList () {
		// Resets the scroll view's drag amount to its start.
		instance.root.SetDragAmount(0, 0, false);
	}
	
	private void ClearList() {
		for (var i = 0; i < roomList.Count; i++)
		{
			Destroy(roomList[i]);
		}
		
		roomList.Clear();
	}
}
