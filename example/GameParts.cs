// The map a downloaded bundle holds and the prefabs "UI/UI Root Game", "GameSystem" and "Player".
using System.Collections.Generic;
using UnityEngine;

public static partial class Game
{
	// Any scene a loaded bundle lists: the ground, a few props, the spawn points, a dead zone below and a spawn zone behind the hunters.
	static void BuildMap(string name)
	{
		GameObject map = Make(name);
		map.AddComponent<SceneRoot>();
		map.AddComponent<OtherClients>();
		List<GameObject> props = new List<GameObject>();
		foreach (string p in new[] { "Barrel", "Crate", "Bench", "Lamp" })
		{
			GameObject g = Make(p, map);
			g.transform.position = new Vector3(props.Count * 4 - 6, 0, 5);
			g.AddComponent<Collider>();
			props.Add(g);
		}
		ScenePropsList list = map.AddComponent<ScenePropsList>();
		list.props = props.ToArray();
		list.maxDisableProps = 1;
		GameObject ground = Make("Ground", map);
		ground.transform.localScale = new Vector3(30, 1, 60);
		ground.AddComponent<Collider>();
		Make("SpawnHunter", map).transform.position = new Vector3(0, 1, -10);
		Make("SpawnProp", map).transform.position = new Vector3(0, 1, 10);
		GameObject dead = Make("DeadZone", map);
		dead.transform.position = new Vector3(0, -50, 0);
		dead.transform.localScale = new Vector3(500, 1, 500);
		dead.AddComponent<Collider>().isTrigger = true;
		dead.AddComponent<DeadTrigger>();
		GameObject spawn = Make("SpawnZone", map);
		spawn.transform.position = new Vector3(0, 1, -25);
		spawn.transform.localScale = new Vector3(30, 2, 2);
		spawn.AddComponent<Collider>().isTrigger = true;
		spawn.AddComponent<SpawnTrigger>();

		qSoundManager sounds = Make("SoundManager", map).AddComponent<qSoundManager>();
		sounds.soundObject = soundObject;
		qSoundManager.SoundClass laughter = new qSoundManager.SoundClass { name = "PropLaughter" };
		laughter.clips = new[] { AudioClip.Create("PropLaughter", 88200, 1, 44100, false) };
		sounds.soundList.Add(laughter);

		// A client that joins gets the master's scene object (the master makes it in LevelWasLoaded).
		if (PhotonNetwork.inRoom && !PhotonNetwork.isMasterClient)
			PhotonServer.InstantiateFor(null, "GameSystem", Vector3.zero, Quaternion.identity);
	}

	static GameObject soundObject;

	// What qSoundManager clones to play a sound.
	static GameObject BuildSoundObject()
	{
		GameObject g = Host.CreatePrefab("SoundObject");
		g.AddComponent<AudioSource>();
		g.AddComponent<qSoundObject>();
		return g;
	}

	// The in-game UI: HUD, status lines, scoreboard, kick panel, pause.
	static GameObject BuildUIRootGame()
	{
		GameObject ui = Host.CreatePrefab("UI Root Game");
		GameObject hud = Make("HUD", ui);
		UILabel team = Label("TeamLabel", hud);
		UILabel time = Label("TimeLabel", hud);
		time.gameObject.SetActive(false);
		UILabel health = Label("HealthLabel", hud);
		health.gameObject.SetActive(false);
		GameObject wait = Hide(Panel("WaitSprite", hud));
		wait.AddComponent<UISprite>();
		UILabel playerName = Label("PlayerNameLabel", hud);
		UISprite hit = Panel("HitSprite", hud).AddComponent<UISprite>();
		hit.alpha = 0;
		GameObject hunterControls = Hide(Panel("HunterControls", hud));
		GameObject propControls = Hide(Panel("PropControls", hud));
		// The laugh button acts for the local prop (ControllerSystem.instance), so it sits on its controls.
		propControls.AddComponent<PhotonView>();
		propControls.AddComponent<PropLaughter>();
		ScreenButton("Fire", hunterControls);
		foreach (string key in new[] { "Jump", "Rotate", "StandartPosition", "PropLaughter" })
			ScreenButton(key, propControls);
		ScreenButton("Stats", hud);
		// The phone's controls: the joystick in the lower-left quarter, read through the UI camera, and the look zone (the right half).
		Camera uiCamera = Make("UICamera", ui).AddComponent<Camera>();
		uiCamera.orthographicSize = 1;
		qInputJoystick joystick = Make("Joystick", hud).AddComponent<qInputJoystick>();
		joystick.NGUICamera = uiCamera;
		joystick.Joy = Make("Joy", joystick.gameObject);
		joystick.Stick = Make("Stick", joystick.gameObject);
		Make("LookZone", hud).AddComponent<qInputRotation>();
		GameObject spectateControls = Hide(Panel("SpectateControls", hud));

		GameObject lines = Make("StatusLines", ui);
		UILabel line = Label("StatusLine", lines);
		line.gameObject.SetActive(false);
		StatusGUISystem status = lines.AddComponent<StatusGUISystem>();
		status.target = line.gameObject;
		status.parent = lines.transform;

		GameObject stats = Make("Statistics", ui);
		GameObject board = Hide(Panel("Scoreboard", stats));
		GameObject info = Hide(Make("PlayerInfo", stats));
		StatisticsPlayerInfo row = info.AddComponent<StatisticsPlayerInfo>();
		row.playerName = Label("PlayerName", info);
		row.deaths = Label("Deaths", info);
		row.ping = Label("Ping", info);
		StatisticsPlayersPanel panel = stats.AddComponent<StatisticsPlayersPanel>();
		panel.root = board;
		panel.playerInfo = info;
		panel.serverName = Label("ServerName", board);
		panel.players = Label("PlayersCount", board);
		panel.round = Label("Round", board);
		panel.hunterLabel = Label("Hunters", board, "Hunters").transform;
		panel.propsLabel = Label("Props", board, "Props").transform;
		ScreenButton("CloseStats", board);

		GameObject kick = Hide(Panel("Kick", ui));
		UILabel kickRow = Label("KickRow", kick);
		kickRow.gameObject.SetActive(false);
		KickGUISystem kicks = kick.AddComponent<KickGUISystem>();
		kicks.target = kickRow.gameObject;
		kicks.parent = kick.transform;
		kicks.labels = new List<GameObject>();
		kickRow.gameObject.AddComponent<KickRowButton>().kick = kicks;
		NGUISetActive open = Make("KickButton", hud).AddComponent<NGUISetActive>();
		open.gameObject.AddComponent<UILabel>().text = "Kick";
		open.Activate = new[] { kick };
		open.Deactivate = new GameObject[0];
		NGUISetActive close = Make("KickClose", kick).AddComponent<NGUISetActive>();
		close.gameObject.AddComponent<UILabel>().text = "Close";
		close.Activate = new GameObject[0];
		close.Deactivate = new[] { kick };

		ui.AddComponent<SceneRoot>();
		NGUIRoundSystem round = ui.AddComponent<NGUIRoundSystem>();
		round.healthLabel = health;
		round.timeLabel = time;
		round.teamLabel = team;
		round.waitSprite = wait;
		round.hunterController = hunterControls;
		round.propController = propControls;
		round.spectateCameraController = spectateControls;
		round.playerNameLabel = playerName;
		round.hitSprite = hit;
		PauseSystem pause = ui.AddComponent<PauseSystem>();
		ui.AddComponent<SpeedHackInGame>();
		Button("ExitButton", hud, "Exit", pause, "OnExit");
		return ui;
	}

	// Where each on-screen button stands on the UI (origin at the centre), by the game key it holds; the layout screen shows them there too.
	static readonly Dictionary<string, Vector3> buttonPlaces = new Dictionary<string, Vector3>
	{
		{ "Fire", new Vector3(540, -200, 0) }, { "Jump", new Vector3(540, -280, 0) }, { "Rotate", new Vector3(420, -280, 0) },
		{ "StandartPosition", new Vector3(300, -280, 0) }, { "PropLaughter", new Vector3(540, -140, 0) },
		{ "Stats", new Vector3(560, 300, 0) }, { "CloseStats", new Vector3(440, 300, 0) }
	};

	// A sprite that holds its game key while a finger or the mouse presses it.
	static void ScreenButton(string key, GameObject parent)
	{
		GameObject g = Make(key + "Button", parent);
		g.transform.localPosition = buttonPlaces[key];
		g.AddComponent<UISprite>();
		g.AddComponent<qInputButton>().nameButton = key;
	}

	// The round's networked scene object, with the prop shapes a prop can take.
	static GameObject BuildGameSystem()
	{
		GameObject gs = Host.CreatePrefab("GameSystem");
		gs.AddComponent<SceneRoot>();
		gs.AddComponent<PhotonView>();
		RoundSystem round = gs.AddComponent<RoundSystem>();
		gs.AddComponent<MoneySystem>().roundSystem = round;
		gs.AddComponent<ControllersList>();
		gs.AddComponent<RoundOthers>();
		gs.AddComponent<RoundPropsSetActive>();
		gs.AddComponent<KickSystem>();
		PropSelectArraySystem shapes = gs.AddComponent<PropSelectArraySystem>();
		shapes.propArray.Add(Shape("Barrel", new Vector2(10, 20)));
		shapes.propArray.Add(Shape("Crate", new Vector2(15, 25)));
		shapes.propArray.Add(Shape("Bench", new Vector2(20, 30)));
		return gs;
	}

	static PropSelectArraySystem.PropClass Shape(string name, Vector2 damage)
	{
		GameObject prop = Host.CreatePrefab(name);
		prop.tag = "Player Prop";
		prop.AddComponent<PropScene>().nameProp = name;
		prop.AddComponent<Collider>();
		return new PropSelectArraySystem.PropClass { name = name, prop = prop, damage = damage };
	}

	// The player: the prop controller on the root (its RPCs are on the view's object), and the
	// hunter, prop and spectate-camera parts as inactive children.
	static GameObject BuildPlayer()
	{
		GameObject player = Host.CreatePrefab("Player");
		GameObject hunter = Hide(Make("Hunter", player));
		hunter.tag = "Player";
		GameObject hunterCam = Make("HunterCamera", hunter);
		GameObject prop = Hide(Make("Prop", player));
		GameObject spectate = Hide(Make("SpectateCamera", player));

		hunter.AddComponent<Collider>();
		// The first-person controller keeps the hunter on the ground under gravity; remote copies make its body kinematic.
		hunter.AddComponent<OnAwakePhysicsSettings>();
		HunterController hc = hunter.AddComponent<HunterController>();
		hc.m_FPController = hunter.AddComponent<vp_FPController>();
		hc.model = hunter.AddComponent<Renderer>();
		hc.skins = new Material[13];
		for (int i = 0; i < hc.skins.Length; i++) hc.skins[i] = new Material("Skin" + i);
		hc.hunterCamera = hunterCam.AddComponent<Camera>();
		// The hands the hunter sees, in the skin chosen in the shop.
		SetHandSkin hands = Make("Hands", hunterCam).AddComponent<SetHandSkin>();
		hands.model = hands.gameObject.AddComponent<Renderer>();
		hands.skins = new Material[5];
		for (int i = 0; i < hands.skins.Length; i++) hands.skins[i] = new Material("Hands" + i);
		ShowPlayerName hunterName = hunterCam.AddComponent<ShowPlayerName>();
		hunterName.player = ShowPlayerName.PlayerEnum.Hunter;
		hunterName.cam = hc.hunterCamera;
		// The prop's own body falls and lands with its shape (a child collider); remote copies make it kinematic.
		prop.AddComponent<OnAwakePhysicsSettings>();
		prop.AddComponent<PropGrounded>();
		ShowPlayerName spectateName = spectate.AddComponent<ShowPlayerName>();
		spectateName.player = ShowPlayerName.PlayerEnum.Spectate;
		spectateName.cam = spectate.AddComponent<Camera>();
		SpectateCamera sc = spectate.AddComponent<SpectateCamera>();

		player.AddComponent<SceneRoot>();
		player.AddComponent<PhotonView>();
		ControllerSystem cs = player.AddComponent<ControllerSystem>();
		cs.hunter = hunter;
		cs.hunterController = hc;
		cs.prop = prop;
		cs.propController = player.AddComponent<PropController>();
		cs.spectateCamera = spectate;
		cs.spectateCameraController = sc;
		return player;
	}
}

// The other players' clients, whose scripts run on their own machines: each spawns its player once
// it has joined, takes its team's part when a round starts, as their RoundSystem does, and the
// damage sent to its prop, as their PropController does.
public class OtherClients : MonoBehaviour
{
	List<ControllerSystem> copies = new List<ControllerSystem>();
	// Each prop's health this round.
	Dictionary<PhotonView, float> health = new Dictionary<PhotonView, float>();

	void Start()
	{
		DispatcherSystem.AddEventListener("StartRound", OnStartRound);
		DispatcherSystem.AddEventListener("StopRound", OnStopRound);
		PhotonServer.received = OnReceived;
	}

	void OnDestroy()
	{
		PhotonServer.received = null;
	}

	void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		copies.Add(PhotonServer.InstantiateFor(player, "Player", Vector3.zero, Quaternion.identity).GetComponent<ControllerSystem>());
	}

	void OnStartRound()
	{
		OnStopRound();
		foreach (ControllerSystem c in copies)
		{
			PhotonPlayer owner = c.photonView.owner;
			bool hunter = Equals(owner.customProperties["team"], RoundSystem.Team.Hunter);
			PhotonServer.RpcFrom(owner, c.photonView, hunter ? "SetActiveHunterPhoton" : "SetActivePropPhoton", true, hunter ? RoundSystem.instance.spawnHunter.position : RoundSystem.instance.spawnProp.position);
			if (!hunter)
			{
				PhotonServer.RpcFrom(owner, c.photonView, "PhotonSetProp", PropSelectArraySystem.instance.GetRandomName());
				health[c.photonView] = c.propController.maxHealth;
			}
		}
	}

	void OnStopRound()
	{
		health.Clear();
		copies.RemoveAll(c => c == null);
		foreach (ControllerSystem c in copies)
			PhotonServer.RpcFrom(c.photonView.owner, c.photonView, "DeactiveAllPhoton");
	}

	// At no health: the kill credit to the killer, team None and one more death, the copy off, and the master checks the teams.
	void OnReceived(PhotonPlayer owner, PhotonView view, string method, object[] args)
	{
		float left;
		if (method != "PhotonDamage" || !health.TryGetValue(view, out left) || left <= 0)
			return;
		health[view] = left -= (float)args[0];
		if (left > 0)
			return;
		if (PhotonPlayer.Find((int)args[1]) == PhotonNetwork.player)
			PhotonServer.RpcFrom(owner, RoundOthers.instance.photonView, "PhotonUpdateKills");
		object deaths = owner.customProperties["deaths"];
		owner.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "team", RoundSystem.Team.None }, { "deaths", (deaths == null ? 0 : (int)deaths) + 1 } });
		PhotonServer.RpcFrom(owner, view, "DeactiveAllPhoton");
		if (PhotonNetwork.isMasterClient)
			PhotonServer.RpcFrom(owner, RoundSystem.instance.photonView, "CheckTeams");
	}
}
