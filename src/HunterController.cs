using UnityEngine;

/// <summary>
/// The hunter: the local one looks, walks and shoots props, a remote copy glides to the pose it
/// was sent.
/// </summary>
public class HunterController : MonoBehaviour
{
	public vp_FPController m_FPController;
	public Camera hunterCamera;

	public Renderer model;
	public Material[] skins;

	public float speed = 5;
	public float range = 50;
	public float lookSpeedX = 9;
	public float lookSpeedY = 9;

	private bool isMove = true;
	private float pitch;

	private bool isLerp;
	private Vector3 lerpPosition;
	private Quaternion lerpRotation;

	private ControllerSystem controllerSystem;

	void Awake()
	{
		controllerSystem = transform.root.GetComponent<ControllerSystem>();

		// Only the local player's hunter looks through its camera.
		if (!controllerSystem.isMine)
		{
			hunterCamera.gameObject.SetActive(false);
		}
	}

	void Start()
	{
		OnUpdateOptions();
		DispatcherSystem.AddEventListener("UpdateOptions", OnUpdateOptions);
	}

	// A copy switched off forgets the pose it was gliding to.
	void OnDisable()
	{
		isLerp = false;
	}

	void Update()
	{
		if (controllerSystem.isMine)
		{
			if (isMove)
			{
				// Yaw turns the hunter, pitch only its camera, which never flips past straight up or down.
				transform.localRotation *= Quaternion.AngleAxis(qInput.GetAxis("Mouse X") * lookSpeedX, Vector3.up);
				pitch = Mathf.Clamp(pitch + qInput.GetAxis("Mouse Y") * lookSpeedY, -90f, 90f);
				hunterCamera.transform.localRotation = Quaternion.AngleAxis(pitch, Vector3.left);

				Vector3 move = transform.forward * qInput.GetAxis("Vertical") + transform.right * qInput.GetAxis("Horizontal");
				m_FPController.SetPosition(transform.position + move * speed * Time.deltaTime);

				if (qInput.GetKeyDown("Fire"))
				{
					Fire();
				}
			}
		}
		else if (isLerp)
		{
			transform.position = Vector3.Lerp(transform.position, lerpPosition, Time.deltaTime * 10);
			transform.rotation = Quaternion.Lerp(transform.rotation, lerpRotation, Time.deltaTime * 10);
		}
	}

	/// <summary>
	/// A hit on another player's prop deals damage from that prop's range to its owner.
	/// </summary>
	void Fire()
	{
		Ray ray = hunterCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, range) && hit.collider.CompareTag("Player Prop"))
		{
			ControllerSystem target = hit.transform.root.GetComponent<ControllerSystem>();

			if (target != null && !target.isMine)
			{
				PropSelectArraySystem.PropClass prop = PropSelectArraySystem.instance.propArray[PropSelectArraySystem.instance.GetProp(target.propController.selectProp.name)];

				target.photonView.RPC("PhotonDamage", target.photonView.owner, Random.Range(prop.damage.x, prop.damage.y), PhotonNetwork.player.ID);

				NGUIRoundSystem.HitProps();
			}
		}
	}

	// The saved sensitivity times three, as the spectate camera reads it.
	void OnUpdateOptions()
	{
		lookSpeedX = PlayerPrefs.GetInt("Mouse X", 3) * 3;
		lookSpeedY = PlayerPrefs.GetInt("Mouse Y", 3) * 3;
	}

	public void OnDead()
	{
		RoundSystem.instance.OnDead(transform.position);
	}

	public void SetMove(bool move)
	{
		isMove = move;
	}

	public void SetSkin(int skin)
	{
		model.material = skins[skin];
	}

	public void SetLerpValue(Vector3 position, Quaternion rotation)
	{
		lerpPosition = position;
		lerpRotation = rotation;
		isLerp = true;
	}
}
