/*
 * Drives the round HUD: a wait countdown, then a round countdown, both measured from the room's
 * shared start time against PhotonNetwork.time. StartRound or ShowTimeConnectPlayer begins the
 * wait phase. When it ends, Update switches to the round phase and dispatches "HunterAttack". When
 * the round runs out, the master client declares a prop win, and a "StopRound" event halts both
 * timers.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Holoville.HOTween;

public class NGUIRoundSystem : MonoBehaviour
{
	#region Variables
	/// <summary>
	/// Round time.
	/// </summary>
	[Header("Time")]
	public float roundTime = 255;
	public float waitTime = 15;

	#region Display
	[Header("Display")]
	public UILabel healthLabel;
	public UILabel timeLabel;
	public UILabel teamLabel;
	
	public GameObject waitSprite;
	#endregion

	#region Controllers
	[Header("Controllers")]
	public GameObject hunterController;
	public GameObject propController;
	public GameObject spectateCameraController;
	#endregion

	#region Private
	private bool enableRoundTime;
	private bool enableWaitTime;
	private float photonStartTimeRound;
	#endregion

	#region Other
	[Header("Others")]
	public bool isShowSimpleBanner;
	public UILabel playerNameLabel;
	public UISprite hitSprite;

	public Tweener hitSpriteTweener;

	/// <summary>
	/// The instance.
	/// </summary>
	public static NGUIRoundSystem instance;
	#endregion
	#endregion

	#region MonoBehaviour Functions
	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		DispatcherSystem.AddEventListener("StopRound", StopTime);
	}

	// Update is called once per frame
	void Update()
	{
		if(enableRoundTime)
		{
			// Both phases count from the same start time, so the round deadline includes the wait.
			// For example, start 1000, roundTime 255 and network time 1100 leave 155 s, shown as
			// 2:35.
			float time = photonStartTimeRound + roundTime - (float)PhotonNetwork.time;
			
			int seconds = Mathf.FloorToInt(time % 60);
			int minutes = Mathf.FloorToInt(time / 60f);

			timeLabel.text = minutes.ToString("0") + ":" + seconds.ToString("00");

			// Only the master client calls PropWin; other clients just stop their timer.
			if(time <= 0.5f)
			{
				enableRoundTime = false;

				if(PhotonNetwork.isMasterClient)
				{
					RoundSystem.instance.PropWin();
				}
			}
		}

		if(enableWaitTime)
		{
			float time = photonStartTimeRound + waitTime - (float)PhotonNetwork.time;
			
			int seconds = Mathf.FloorToInt(time % 60);

			// Minutes are fixed at 0 here, so the display holds only while waitTime stays under 60
			// seconds.
			timeLabel.text = "0:" + seconds.ToString("00");

			if(time <= 0.5f)
			{
				enableWaitTime = false;
				enableRoundTime = true;

				waitSprite.SetActive(false);

				DispatcherSystem.Dispatch("HunterAttack");
			}
		}
	}
#endregion

#region Public Functions
	public void StartRound()
	{
		photonStartTimeRound = RoomCustomPropertiesStatic.GetStartTimeRound(PhotonNetwork.room);

		enableWaitTime = true;

		teamLabel.text = PlayerCustomPropertiesStatic.GetTeam(PhotonNetwork.player).ToString();

		if(teamLabel.text == "Hunter")
		{
			waitSprite.SetActive(true);
		}
		else
		{
			waitSprite.SetActive(false);
		}
	}

	public void SetActiveHealthAndTime(bool active)
	{
		timeLabel.gameObject.SetActive(active);
		healthLabel.gameObject.SetActive(active);
	}

	private void StopTime()
	{
		enableRoundTime = false;

		if(enableWaitTime)
		{
			enableWaitTime = false;

			waitSprite.SetActive(false);
		}
	}

	public void ShowTimeConnectPlayer()
	{
		photonStartTimeRound = RoomCustomPropertiesStatic.GetStartTimeRound(PhotonNetwork.room);
		
		enableWaitTime = true;
		
		timeLabel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Sets the active camera ads.
	/// </summary>
	/// <param name="a">If set to <c>true</c> active.</param>
	public void SetActiveCameraAds(bool a)
	{
		// Players flagged as both developer and VIP keep the label where it is and
		// isShowSimpleBanner unchanged.
		if(ObscuredPrefs.GetBool("IsDeveloper") && ObscuredPrefs.GetBool("IsVIP"))
		{
			return;
		}

		isShowSimpleBanner = a;

		if(a)
		{
			timeLabel.transform.localPosition = new Vector3(0, -95);
		}
		else
		{
			timeLabel.transform.localPosition = new Vector3(0, -138);
		}
	}

	public static void HitProps()
	{
		// Kills any running fade so that an older tween cannot pull alpha down during the new
		// one-second fade from 1 to 0.
		if(instance.hitSpriteTweener != null)
		{
			instance.hitSpriteTweener.Kill();
		}

		instance.hitSprite.alpha = 1;

		instance.hitSpriteTweener = HOTween.To(instance.hitSprite, 1, "alpha", 0);
	}
	#endregion
}
