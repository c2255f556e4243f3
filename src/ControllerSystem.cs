/*
 * Switches one networked player between hunter, prop and spectate-camera modes and mirrors the
 * switch on every client through Photon RPCs. Owned copies drive the first-person controller and
 * the round UI panels, while remote copies only toggle and place the shared objects. When someone
 * joins, each owner sends its mode and pose as JSON to that player. The receiving
 * OnStartSetSettings enables the matching object and starts interpolating to the pose.
 */
using UnityEngine;
using System;
using Boomlagoon.JSON;
using CodeStage.AntiCheat.ObscuredTypes;
using Random = UnityEngine.Random;

public class ControllerSystem : Photon.MonoBehaviour {
	
	public enum ActiveControllerEnum
	{
		None,
		SpectateCamera,
		Hunter,
		Prop
	}
	/// <summary>
	/// Current mode, set by the RPC handlers and, without networking, by SetActiveSpectateCamera;
	/// OnLoadLevel and SetMove branch on it.
	/// </summary>
	public ActiveControllerEnum activeController;

	public GameObject hunter;
	public HunterController hunterController;
	public GameObject prop;
	public PropController propController;
	public GameObject spectateCamera;
	public SpectateCamera spectateCameraController;

	/// <summary>
	/// Cached in Awake from photonView; true only on the client that owns this view.
	/// </summary>
	public bool isMine;

	void Awake()
	{
		isMine = photonView.isMine;
		name = photonView.owner.name;
		// Only the owned copy becomes the static instance, so remote players' copies never
		// overwrite it.
		if (isMine)
			instance = this;
	}
	
	void Start()
	{
		vp_Timer.In(0.1f, () =>
		{
			ControllersList.instance.AddController(photonView.viewID);
		});
	}
	
	public void SetActiveHunter(bool isHunter, Vector3 positionHunter)
	{
		photonView.RPC("SetActiveHunterPhoton", PhotonTargets.All, isHunter, positionHunter);
	}
	
	public void SetActiveHunter(bool isHunter, Vector3 positionHunter, PhotonPlayer targets)
	{
		photonView.RPC("SetActiveHunterPhoton", targets, isHunter, positionHunter);
	}
	
	[RPC]
	void SetActiveHunterPhoton(bool isHunter, Vector3 positionHunter)
	{
		// The owner moves its first-person controller and shows the hunter panel; other clients
		// just toggle and move the hunter object.
		if (isMine)
		{
			NGUIRoundSystem.instance.hunterController.SetActive(isHunter);
			hunterController.m_FPController.ActivateGameObject(isHunter);
			hunterController.m_FPController.SetPosition(positionHunter);
		}
		else
		{
			hunter.SetActive(isHunter);
			hunter.transform.position = positionHunter;
		}

		// Deactivating always yields None, even if another mode was active.
		activeController = isHunter ? ActiveControllerEnum.Hunter : ActiveControllerEnum.None;
	}

	public void SetActiveProp(bool isProp, Vector3 positionProp)
	{
		photonView.RPC("SetActivePropPhoton", PhotonTargets.All, isProp, positionProp);
	}
	
	public void SetActiveProp(bool isProp, Vector3 positionProp, PhotonPlayer targets)
	{
		photonView.RPC("SetActivePropPhoton", targets, isProp, positionProp);
	}
	
	[RPC]
	void SetActivePropPhoton(bool isProp, Vector3 positionProp)
	{
		// Unlike the hunter path, the prop object is toggled and placed on every client, owner
		// included; only the UI panel is owner-only.
		activeController = isProp ? ActiveControllerEnum.Prop : ActiveControllerEnum.None;

		prop.SetActive(isProp);
		prop.transform.position = positionProp;
		if (isMine)
			NGUIRoundSystem.instance.propController.SetActive(isProp);
	}

	public void SetActiveSpectateCamera(bool isCamera, Vector3 position, Vector3 rotation)
	{
		// Runs only on this client with no RPC, and records SpectateCamera mode even when isCamera
		// is false.
		activeController = ActiveControllerEnum.SpectateCamera;
		if (isCamera)
			spectateCameraController.OnActive();
		else
			NGUIRoundSystem.instance.spectateCameraController.SetActive(false);

		spectateCamera.SetActive(isCamera);
		spectateCamera.transform.localPosition = position;
		spectateCamera.transform.localEulerAngles = rotation;
	}
	
	public void DeactiveAll()
	{
		spectateCamera.SetActive(false);
		if (isMine)
		{
			NGUIRoundSystem.instance.spectateCameraController.SetActive(false);
			NGUIRoundSystem.instance.hunterController.SetActive(false);
		}
		// The camera and the hunter and spectate panels are hidden locally first. The RPC then
		// hides hunter and prop on all clients, this one included.
		photonView.RPC("DeactiveAllPhoton", PhotonTargets.All);
	}
	
	[RPC]
	void DeactiveAllPhoton()
	{
		if (isMine)
			NGUIRoundSystem.instance.propController.SetActive(false);

		hunter.SetActive(false);
		prop.SetActive(false);
		activeController = ActiveControllerEnum.None;
	}

	void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		// Every client receives this join callback, but OnLoadLevel returns early except on the
		// owner, so each player reports only its own state.
		OnLoadLevel(player);
	}
	
	void OnLoadLevel(PhotonPlayer player)
	{
		if (!isMine)
			return;

		print("OnLoadLevel");
		// In None or SpectateCamera mode nothing is sent.
		if (activeController == ActiveControllerEnum.Prop)
		{
			Transform propTransform = propController.selectProp.transform;
			Vector3 pos = propTransform.position;
			Quaternion rot = propTransform.rotation;
			Vector3 defRot = propController.selectProp.defaultRotation;

			JSONObject json = new JSONObject();
			json.Add("posX", pos.x);
			json.Add("posY", pos.y);
			json.Add("posZ", pos.z);
			json.Add("rotX", rot.x);
			json.Add("rotY", rot.y);
			json.Add("rotZ", rot.z);
			json.Add("rotW", rot.w);
			json.Add("name", propController.selectProp.name);
			json.Add("defRotX", defRot.x);
			json.Add("defRotY", defRot.y);
			json.Add("defRotZ", defRot.z);
			// State travels as a string, "0" for prop and "1" for hunter, and is parsed back with
			// int.Parse on arrival.
			photonView.RPC("OnStartSetSettings", player, "0", json.ToString());
		}
		else if (activeController == ActiveControllerEnum.Hunter)
		{
			Vector3 pos = hunter.transform.position;
			Quaternion rot = hunter.transform.rotation;

			JSONObject json = new JSONObject();
			json.Add("posX", pos.x);
			json.Add("posY", pos.y);
			json.Add("posZ", pos.z);
			json.Add("rotX", rot.x);
			json.Add("rotY", rot.y);
			json.Add("rotZ", rot.z);
			json.Add("rotW", rot.w);
			json.Add("skin", ObscuredPrefs.GetInt("SelectSkin", 0));
			photonView.RPC("OnStartSetSettings", player, "1", json.ToString());
		}
	}
	
	[RPC]
	void OnStartSetSettings(string state, string jsonString)
	{
		print("OnStartSetSettings");
		JSONObject json = JSONObject.Parse(jsonString);

		Vector3 position = new Vector3((float)json.GetNumber("posX"), (float)json.GetNumber("posY"), (float)json.GetNumber("posZ"));
		Quaternion rotation = new Quaternion((float)json.GetNumber("rotX"), (float)json.GetNumber("rotY"), (float)json.GetNumber("rotZ"), (float)json.GetNumber("rotW"));

		// Any state other than 0 takes the hunter branch; a non-numeric string makes int.Parse
		// throw.
		if (int.Parse(state) == 0)
		{
			// The prop is switched on at the origin, then SetLerpValue receives the real pose to
			// move toward.
			SetActivePropPhoton(true, Vector3.zero);
			Vector3 defaultRotation = new Vector3((float)json.GetNumber("defRotX"), (float)json.GetNumber("defRotY"), (float)json.GetNumber("defRotZ"));
			propController.SetLerpValue(position, rotation, json.GetString("name"), defaultRotation);
		}
		else
		{
			// The hunter stays where it is and then interpolates to the sent pose.
			SetActiveHunterPhoton(true, hunter.transform.position);
			hunterController.SetLerpValue(position, rotation);
			hunterController.SetSkin((int)json.GetNumber("skin"));
		}
	}

	public void SetMove(bool isMove)
	{
		if (activeController == ActiveControllerEnum.Hunter)
			hunterController.SetMove(isMove);
		else if (activeController == ActiveControllerEnum.Prop)
			propController.isMove = isMove;
		else if (activeController == ActiveControllerEnum.SpectateCamera)
			spectateCameraController.isMove = isMove;
	}

	public static ControllerSystem instance;
}
