using UnityEngine;

public class PauseSystem : MonoBehaviour
{
	public static PauseSystem instance;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Leaves the room and goes back to the menu (build index 1).
	/// </summary>
	public void OnExit()
	{
		PhotonNetwork.LeaveRoom();

		Application.LoadLevel(1);
	}
}
