/*
 * Keeps a shared list of ControllerSystem components, found by PhotonView id. Entries whose
 * objects were destroyed are pruned whenever a controller is added or a player disconnects.
 */
using UnityEngine;

public class ControllersList : Photon.MonoBehaviour
{
	public static ControllersList instance;
	public System.Collections.Generic.List<ControllerSystem> controllers = new System.Collections.Generic.List<ControllerSystem>();

	void Start ()
	{
		instance = this;
	}

	void OnPhotonPlayerDisconnected (PhotonPlayer player)
	{
		CheckList ();
	}

	// Every client starts every player's controller, so each adds its own copies here.
	public void AddController (int id)
	{
		PhotonAddController (id);
	}

	[RPC]
	void PhotonAddController (int id)
	{
		controllers.Add (PhotonView.Find (id).GetComponent<ControllerSystem> ());
		CheckList ();
	}

	void CheckList ()
	{
		// Stepping i back after RemoveAt stops the element that shifted into slot i from being
		// skipped.
		for (int i = 0; i < controllers.Count; i++) {
			if (controllers [i] == null) {
				controllers.RemoveAt (i);
				i--;
			}
		}
	}
}
