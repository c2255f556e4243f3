/*
 * When the PropLaughter key is pressed, plays a laugh at the local prop's position on every
 * client. At most one laugh is allowed per 2 seconds.
 */
using UnityEngine;

public class PropLaughter : Photon.MonoBehaviour
{
	bool isLaughter = true;

	void Update ()
	{
		if (isLaughter) {
			if (qInput.GetKeyDown ("PropLaughter")) {
				photonView.RPC ("PhotonLaughter", PhotonTargets.All, ControllerSystem.instance.propController.selectProp.transform.position);
				isLaughter = false;

				vp_Timer.In (2f, delegate() {
					isLaughter = true;
				});
			}
		}
	}

	[RPC]
	void PhotonLaughter (Vector3 pos)
	{
		qSoundManager.Play ("PropLaughter", 0f, 1f, pos);
	}
}
