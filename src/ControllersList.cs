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

	public void AddController (int id)
	{
		photonView.RPC ("PhotonAddController", PhotonTargets.All, id);
	}

	[RPC]
	void PhotonAddController (int id)
	{
		controllers.Add (PhotonView.Find (id).GetComponent<ControllerSystem> ());
		CheckList ();
	}

	void CheckList ()
	{
		for (int i = 0; i < controllers.Count; i++) {
			if (controllers [i] == null) {
				controllers.RemoveAt (i);
				i--;
			}
		}
	}
}
