/*
 * Returns a local player who enters the trigger to spawn. A hunter moves through its FP controller
 * to the hunter spawn, and a prop's selected object moves to the prop spawn.
 */
using UnityEngine;

public class SpawnTrigger : MonoBehaviour
{
	void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag ("Player")) {
			if (other.transform.root.GetComponent<ControllerSystem> ().isMine) {
				other.transform.root.GetComponent<ControllerSystem> ().hunterController.m_FPController.SetPosition (RoundSystem.instance.spawnHunter.position);
			}
		}
		else if (other.CompareTag ("Player Prop")) {
			if (other.transform.root.GetComponent<ControllerSystem> ().isMine) {
				other.transform.root.GetComponent<ControllerSystem> ().propController.selectProp.transform.position = RoundSystem.instance.spawnProp.position;
			}
		}
	}
}
