/*
 * Acts as a kill zone: a local hunter dies and a local prop sends a damage trigger. Objects owned
 * by other clients are ignored.
 */
using UnityEngine;

public class DeadTrigger : MonoBehaviour
{
	void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag ("Player")) {
			if (other.transform.root.GetComponent<ControllerSystem> ().isMine) {
				other.GetComponent<HunterController> ().OnDead ();
			}
		}
		else if (other.CompareTag ("Player Prop")) {
			if (other.transform.root.GetComponent<ControllerSystem> ().isMine) {
				other.transform.root.GetComponent<ControllerSystem> ().propController.SendDamageTrigger ();
			}
		}
	}
}
