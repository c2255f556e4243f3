using UnityEngine;

/// <summary>
/// The prop: the local one takes a random shape, moves, jumps and turns, and dies when its health
/// runs out; a remote copy takes the shape it was sent and glides to its pose.
/// </summary>
public class PropController : Photon.MonoBehaviour
{
	[System.Serializable]
	public class ControllerSettings
	{
		public bool grounded;
		public float speed = 5;
		public float jumpHeight = 2;
		public float rotateAngle = 45;
	}
	public ControllerSettings controllerSettings = new ControllerSettings();

	public PropScene selectProp;

	public bool isMove = true;

	public float maxHealth = 100;
	public float health;

	private bool isActive;

	private bool isLerp;
	private Vector3 lerpPosition;
	private Quaternion lerpRotation;

	private ControllerSystem controllerSystem;

	void Awake()
	{
		controllerSystem = GetComponent<ControllerSystem>();
	}

	void Update()
	{
		if (!controllerSystem.prop.activeSelf)
		{
			isActive = false;
			// A copy switched off forgets the pose it was gliding to.
			isLerp = false;
			return;
		}

		if (!controllerSystem.isMine)
		{
			if (isLerp)
			{
				selectProp.transform.position = Vector3.Lerp(selectProp.transform.position, lerpPosition, Time.deltaTime * 10);
				selectProp.transform.rotation = Quaternion.Lerp(selectProp.transform.rotation, lerpRotation, Time.deltaTime * 10);
			}
			return;
		}

		// The local prop has just come on.
		if (!isActive)
		{
			isActive = true;
			OnActive();
		}

		if (isMove)
		{
			Transform shape = selectProp.transform;
			shape.position += new Vector3(qInput.GetAxis("Horizontal"), 0, qInput.GetAxis("Vertical")) * controllerSettings.speed * Time.deltaTime;

			if (qInput.GetKeyDown("Jump") && controllerSettings.grounded)
			{
				shape.position += Vector3.up * controllerSettings.jumpHeight;
			}

			if (qInput.GetKeyDown("Rotate"))
			{
				shape.rotation = shape.rotation * Quaternion.AngleAxis(controllerSettings.rotateAngle, Vector3.up);
			}

			if (qInput.GetKeyDown("StandartPosition"))
			{
				shape.localEulerAngles = selectProp.defaultRotation;
			}
		}
	}

	void OnActive()
	{
		string name = PropSelectArraySystem.instance.GetRandomName();
		SetProp(name);

		health = maxHealth;
		UpdateHealthLabel();

		photonView.RPC("PhotonSetProp", PhotonTargets.Others, name);
	}

	[RPC]
	void PhotonSetProp(string name)
	{
		SetProp(name);
	}

	void SetProp(string name)
	{
		if (selectProp != null)
		{
			Destroy(selectProp.gameObject);
		}

		GameObject shape = (GameObject)Instantiate(PropSelectArraySystem.instance.propArray[PropSelectArraySystem.instance.GetProp(name)].prop);
		shape.name = name;
		shape.transform.parent = controllerSystem.prop.transform;
		shape.transform.localPosition = Vector3.zero;

		selectProp = shape.GetComponent<PropScene>();
		shape.transform.localEulerAngles = selectProp.defaultRotation;
	}

	public void SetLerpValue(Vector3 position, Quaternion rotation, string name, Vector3 defaultRotation)
	{
		SetProp(name);
		selectProp.defaultRotation = defaultRotation;

		lerpPosition = position;
		lerpRotation = rotation;
		isLerp = true;
	}

	/// <summary>
	/// A hunter's shot, sent to this prop's owner with the shooter's ID.
	/// </summary>
	[RPC]
	void PhotonDamage(float damage, int killer)
	{
		SetDamage(damage, killer);
	}

	/// <summary>
	/// A dead zone takes all the health, with no killer.
	/// </summary>
	public void SendDamageTrigger()
	{
		SetDamage(health, 0);
	}

	void SetDamage(float damage, int killer)
	{
		if (health <= 0)
		{
			return;
		}

		health -= damage;

		if (health <= 0)
		{
			health = 0;

			if (killer != 0)
			{
				RoundOthers.instance.UpdateKills(killer);
			}

			RoundSystem.instance.OnDead(selectProp.transform.position);
		}

		UpdateHealthLabel();
	}

	void UpdateHealthLabel()
	{
		NGUIRoundSystem.instance.healthLabel.text = Mathf.CeilToInt(health).ToString();
	}
}
