/*
 * Tracks whether the prop is touching anything by counting collisions that have started but not
 * ended, and writes the result into the grounded flag of the controller taken from the root's
 * ControllerSystem; enabling or disabling resets both.
 */
using UnityEngine;

public class PropGrounded : MonoBehaviour {
	public int ground;

	PropController propController;

	void Awake () {
		propController = transform.root.GetComponent<ControllerSystem>().propController;
	}
	
	void OnEnable () {
		propController.controllerSettings.grounded = false;
		ground = 0;
	}

	void OnDisable () {
		propController.controllerSettings.grounded = false;
		ground = 0;
	}

	void OnCollisionEnter (Collision collision) {
		ground++;

		if (ground > 0)
			propController.controllerSettings.grounded = true;
	}

	void OnCollisionExit (Collision collision) {
		ground--;

		if (ground <= 0) {
			propController.controllerSettings.grounded = false;
			// Clamping to zero stops an exit with no matching enter from leaving the count
			// negative.
			ground = 0;
		}
	}
}
