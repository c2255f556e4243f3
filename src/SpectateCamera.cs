/*
 * Free-flying spectator camera driven by qInput: each frame while isMove is set, it adds mouse
 * axes to yaw and pitch, clamps pitch, and slides along its own forward and right vectors. Look
 * speeds come from saved mouse options and are refreshed on the UpdateOptions event. OnActive
 * stops movement, then two seconds later, if the object is still active, restores it and shows the
 * spectate controls.
 */
using UnionAssets.FLE;
using UnityEngine;

public class SpectateCamera : MonoBehaviour{
	public float moveSpeed = 15; 
	public float lookSpeedX = 15; 
	public float lookSpeedY = 15;

	public bool isMove = true;

	public Vector2 rotation;

	Transform mTransform;

	void Start () {
		mTransform = transform;

		OnUpdateOptions();
		DispatcherSystem.AddEventListener ("UpdateOptions", OnUpdateOptions);
	}

	public void OnActive () {
		print("OnActive");
		isMove = false;
		vp_Timer.In (2, delegate() {
			if (gameObject.activeSelf) {
				NGUIRoundSystem.instance.spectateCameraController.SetActive(true);
				isMove = true;
			}
		});
	}

	void Update () {
		if (isMove) {
			rotation.x += qInput.GetAxis ("Mouse X") * lookSpeedX;
			rotation.y += qInput.GetAxis ("Mouse Y") * lookSpeedY;
			// Pitch is limited to straight up or down so the view cannot flip over.
			rotation.y = Mathf.Clamp(rotation.y, -90f, 90f);

			mTransform.localRotation = Quaternion.AngleAxis(rotation.x, Vector3.up);
			mTransform.localRotation *= Quaternion.AngleAxis(rotation.y, Vector3.left);

			mTransform.position += mTransform.forward * moveSpeed * qInput.GetAxis ("Vertical");
			mTransform.position += mTransform.right * moveSpeed * qInput.GetAxis ("Horizontal");
		}
	}

	void OnUpdateOptions () {
		// The saved sensitivity is multiplied by three, so the default of 3 gives a look speed of
		// 9.
		lookSpeedX = PlayerPrefs.GetInt ("Mouse X", 3) * 3;
		lookSpeedY = PlayerPrefs.GetInt ("Mouse Y", 3) * 3;
	}
}
