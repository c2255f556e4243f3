/*
 * Turns the Rigidbody kinematic at Awake when the PhotonView is not owned locally.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(PhotonView))]
public class OnAwakePhysicsSettings : Photon.MonoBehaviour
{
	void Awake()
	{
		if (!photonView.isMine)
		{
			Rigidbody physics=GetComponent<Rigidbody>();
			if (physics!=null) physics.isKinematic=true;
		}
	}
}
