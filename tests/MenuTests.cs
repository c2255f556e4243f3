/*
 * Drives the two menu scenes through clicks, typed input and simulated time: Menu with MenuSystem,
 * and mMenu with the m-prefixed components. The tests check what the scenes show and what they do
 * on the Photon loopback, namely connecting, listing rooms, creating and joining them, and loading
 * the map scene. Ui wraps lookups by object name; Cache plants a bundle in the download cache so a
 * map counts as already downloaded; Menu loads the Menu scene on a map list written to a temporary
 * file. A map is downloaded from its url with "Web" appended, and tests check the cache under that
 * url to tell whether a download took place.
 */
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

static class Ui
{
	public static void Click(string name) { GameObject.Find(name).SendMessage("OnClick"); }
	public static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }
	/// <summary>
	/// Hidden panels are parked to the right rather than deactivated, so anything left of x = 1000
	/// counts as on screen.
	/// </summary>
	public static bool Shown(string name) { return GameObject.Find(name).transform.position.x < 1000; }
	/// <summary>
	/// The step lets the panel's show handling run before the next lookup by name.
	/// </summary>
	public static void Show(string panel) { mPanelSystem.Show(panel); Host.Step(); }
	// The typed line "type NAME TEXT": types, then submits.
	public static void Type(string line) { new Session(TextWriter.Null).Do("type " + line); }

	public static T Load<T>(string scene) where T : Component
	{
		// Registers, loads the scene and steps once so start-up code runs, then returns the
		// scene's instance of T cast from the untyped lookup.
		Game.Register();
		Application.LoadLevel(scene);
		Host.Step();
		return (T)Game.FindComponent(typeof(T));
	}
}

public class MenuTests : GameTest
{
	/// <summary>
	/// Base map urls; the downloads themselves use these with "Web" appended.
	/// </summary>
	const string Forest = "https://files.example/Maps/Forest", Desert = "https://files.example/Maps/Desert";

	// A past download: the bundle (naming the scene) kept in the cache under that url.
	static void Cache(string url, string scene)
	{
		// The bundle is served from a per-process temp folder laid out as host then path; for
		// example, the Forest url plus Web is stored under its host folder, then Maps, then
		// ForestWeb. WWW_ROOT points there only for the one LoadFromCacheOrDownload call, which
		// puts the bundle in the cache at version 1. The old root is restored and the folder
		// removed even if the assert fails.
		string root = Environment.GetEnvironmentVariable("WWW_ROOT"), dir = Path.Combine(Path.GetTempPath(), "MenuTestsWww" + Environment.ProcessId);
		Uri u = new Uri(url);
		string file = Path.Combine(dir, u.Host, u.AbsolutePath.TrimStart('/'));
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, scene);
		try
		{
			Environment.SetEnvironmentVariable("WWW_ROOT", dir);
			Assert.Null(WWW.LoadFromCacheOrDownload(url, 1).error);
		}
		finally
		{
			Environment.SetEnvironmentVariable("WWW_ROOT", root);
			Directory.Delete(dir, true);
		}
	}

	// MenuSystem's menu on a map list of Forest and Desert (no Desert bundle is served).
	static MenuSystem Menu(bool connect)
	{
		Game.Register();
		string json = Path.GetTempFileName();
		// The json is one array of name, url and version triples, two maps here. It is read
		// through a file url pointing at a temp file.
		File.WriteAllText(json, "[[\"Forest\", \"" + Forest + "\", 1, \"Desert\", \"" + Desert + "\", 1]]");
		Application.LoadLevel("Menu");
		MenuSystem ms = (MenuSystem)Game.FindComponent(typeof(MenuSystem));
		ms.createServerSelectMap.jsonUrl = "file://" + json;
		// 0.1 s lets the list load before the temp file is deleted.
		Host.Run(0.1f);
		File.Delete(json);
		if (connect)
		{
			// The click plus one step completes the loopback connection, so callers start on the
			// start panel.
			Ui.Click("ConnectButton");
			Host.Step();
		}
		return ms;
	}

	[Fact]
	public void StartListsMapsAndVersion()
	{
		Game.Register();
		// Cached off Android under the url the download uses.
		Cache(Forest + "Web", "Forest");
		Menu(false);
		Assert.Equal("1.0", Ui.Text("Version"));
		Assert.StartsWith("News: the Forest map is out.", Ui.Text("MoreUpdates"));
		Ui.Click("GroupButton");
		Assert.Equal("https://community.example/group", Application.openedUrl);
		Ui.Click("DownloadButton");
		Assert.Contains("play.google.com", Application.openedUrl);
		// Cached rows first, then the downloadable heading and rows, 30 apart.
		Assert.Equal(70, GameObject.Find("Map: Forest").transform.localPosition.y);
		Assert.Equal(40, GameObject.Find("DownloadableMaps").transform.localPosition.y);
		Assert.Equal(10, GameObject.Find("Map: Desert").transform.localPosition.y);
	}

	[Fact]
	public void ConnectShowsStartPanel()
	{
		Menu(false);
		Ui.Click("ConnectButton");
		// Before the connection completes, the label is up and the main panel is off screen; one
		// step later the loopback reports connected and the start panel replaces the label.
		Assert.Equal("Connecting...", Ui.Text("MenuLabel"));
		Assert.True(Ui.Shown("MenuLabel") && !Ui.Shown("MainPanel"));
		Host.Step();
		Assert.True(PhotonNetwork.connected && Ui.Shown("StartGamePanel") && !Ui.Shown("MenuLabel"));
	}

	[Fact]
	public void ServerListJoinsOpenRoom()
	{
		MenuSystem ms = Menu(true);
		// The arguments are name, map, max players, properties and current players, as the "3/10"
		// text shows.
		PhotonServer.AddRoom("Open", "Forest", 10, Game.MapProperties("Forest"), 3);
		PhotonServer.AddRoom("Full", "Forest", 4, Game.MapProperties("Forest"), 4);
		Ui.Click("ServerListButton");
		// The rows follow the order in which the rooms were added: Open first, Full second.
		ServerInfo open = ms.serverManager.serverList[0].GetComponent<ServerInfo>(), full = ms.serverManager.serverList[1].GetComponent<ServerInfo>();
		Assert.Equal("Open Forest 3/10", open.serverName.text + " " + open.mapName.text + " " + open.maxPlayers.text);
		Assert.Equal(full.roomIsFullColor, full.background.color);
		Assert.NotEqual(full.roomIsFullColor, open.background.color);
		// Clicking a full room neither shows the label nor joins.
		Host.Send(full, "OnClick");
		Host.Run(0.5f);
		Assert.False(Ui.Shown("MenuLabel") || PhotonNetwork.inRoom);
		// An open room first gets the download label; after 0.5 s the client is in the room under
		// the saved nick and the map scene is loaded.
		Host.Send(open, "OnClick");
		Assert.Equal("Download the map. Please wait...", Ui.Text("MenuLabel"));
		Host.Run(0.5f);
		Assert.Equal("Open", PhotonNetwork.room.name);
		Assert.Equal(ObscuredPrefs.GetString("Nick"), PhotonNetwork.playerName);
		Assert.Equal("Forest", Application.loadedLevelName);
	}

	// The room this client created on the downloaded Forest, with that nick, and the map loaded.
	static void Created(string name, int maxPlayers, string nick)
	{
		// After a room is created: the Forest bundle is cached under its Web url at version 1,
		// this client is master, and the room's map properties match the list entry.
		Assert.True(Caching.IsVersionCached(Forest + "Web", 1));
		Room room = PhotonNetwork.room;
		Assert.True(room.name == name && room.maxPlayers == maxPlayers && PhotonNetwork.isMasterClient);
		Assert.Equal(new object[] { "Forest", Forest, 1 }, new[] { room.customProperties["mapName"], room.customProperties["mapUrl"], room.customProperties["mapVersion"] });
		Assert.Equal(nick, PhotonNetwork.playerName);
		Assert.Equal("Forest", Application.loadedLevelName);
	}

	[Fact]
	public void CreateServerFromMapRow()
	{
		MenuSystem ms = Menu(true);
		ObscuredPrefs.SetString("Nick", "Bob");
		Ui.Click("CreateServerButton");
		ms.createServer.roomNameInput.value = "My room";
		// The picker's centred child, named by its count, decides max players.
		ms.createServer.maxPlayers.centeredObject = ms.createServer.maxPlayers.transform.FindChild("8").gameObject;
		Ui.Click("Map: Forest");
		Assert.Equal("Download the map. Please wait...", Ui.Text("MenuLabel"));
		Host.Run(0.5f);
		Created("My room", 8, "Bob");
		// Ann stays on; the server list shows the room with its map, and a click joins it again.
		PhotonServer.AddPlayer("Ann");
		PhotonNetwork.LeaveRoom();
		// Reloading the Menu scene with connect replays the whole connect flow before the list is
		// opened.
		ms = Menu(true);
		Ui.Click("ServerListButton");
		Host.Send(ms.serverManager.serverList[0].GetComponent<ServerInfo>(), "OnClick");
		Host.Run(0.5f);
		Assert.Equal("My room", PhotonNetwork.room.name);
		Assert.Equal("Forest", Application.loadedLevelName);
	}

	[Fact]
	public void MMenuMapRowCreatesRoom()
	{
		Ui.Load<mPanelSystem>("mMenu");
		ObscuredPrefs.SetString("Nick", "Bob");
		Ui.Show("CreateServer");
		Ui.Type("ServerNameInput My room");
		// 0.35 falls in the slider band for 8 players, which Created then checks.
		GameObject.Find("MaxPlayersSlider").GetComponent<UISlider>().value = 0.35f;
		Ui.Click("Map: Forest");
		Host.Run(0.5f);
		Created("My room", 8, "Bob");
		PhotonServer.AddPlayer("Ann");
		// With a second player in the room the round is already playing after 0.2 s.
		Host.Run(0.2f);
		Assert.Equal(RoundSystem.RoundState.PlayRound, RoundSystem.instance.roundState);
		// The room list shows its map, so its row joins it again.
		PhotonNetwork.LeaveRoom();
		// Reloading mMenu brings back the room list; its rows are clones of the room button.
		Ui.Load<mSelectList>("mMenu");
		Ui.Click("RefreshButton");
		Ui.Click("RoomButton(Clone)");
		Host.Run(0.5f);
		Assert.Equal("My room", PhotonNetwork.room.name);
	}

	[Fact]
	public void CreateServerErrors()
	{
		MenuSystem ms = Menu(true);
		// A map outside the list is refused even when its bundle is at hand.
		Cache("https://files.example/Maps/CaveWeb", "Cave");
		Hashtable cave = Game.MapProperties("Forest");
		cave["mapName"] = "Cave";
		cave["mapUrl"] = "https://files.example/Maps/Cave";
		// The map comes from the RoomInfo's properties. Cave isn't in the loaded list, so it is
		// refused before any download or join, even though its bundle is cached.
		ms.StartCreateServer(new RoomInfo("X", cave));
		Host.Step();
		Assert.Equal("Unknown map.", Ui.Text("MenuLabel"));
		// The error label stays up for about two seconds, so 2.1 s gets past it to the main panel.
		Host.Run(2.1f);
		Assert.True(Ui.Shown("MainPanel") && !Ui.Shown("MenuLabel") && !Ui.Shown("SelectMapPanel"));
		Assert.False(PhotonNetwork.inRoom);
		// A listed map whose bundle is missing: the download error, then the main panel.
		Ui.Click("Map: Desert");
		Host.Step();
		Assert.Equal("404 Not Found", Ui.Text("MenuLabel"));
		Host.Run(2.1f);
		Assert.True(Ui.Shown("MainPanel") && !Ui.Shown("MenuLabel"));
		// A failed download leaves nothing cached, no room joined, and the Menu scene still
		// loaded.
		Assert.False(PhotonNetwork.inRoom || Caching.IsVersionCached(Desert + "Web", 1));
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	static mSelectListRoomButton[] RoomList()
	{
		// Adds an open room (1 of 10) and a full one (2 of 2), refreshes, and returns the row
		// components in list order.
		Ui.Load<mSelectList>("mMenu");
		PhotonServer.AddRoom("Open", "Forest", 10, Game.MapProperties("Forest"), 1);
		PhotonServer.AddRoom("Full", "Forest", 2, Game.MapProperties("Forest"), 2);
		Ui.Click("RefreshButton");
		mSelectList list = (mSelectList)Game.FindComponent(typeof(mSelectList));
		return Array.ConvertAll(list.roomList.ToArray(), r => r.GetComponent<mSelectListRoomButton>());
	}

	[Fact]
	public void RoomButtonJoinsDownloadedMap()
	{
		mSelectListRoomButton[] rows = RoomList();
		Assert.Equal(2, rows.Length);
		Assert.Equal("Open Forest 1/10", rows[0].serverName.text + " " + rows[0].mapName.text + " " + rows[0].maxPlayers.text);
		// The full room's row does nothing, and nothing is downloaded for it.
		Host.Send(rows[1], "OnClick");
		Host.Run(0.5f);
		Assert.False(PhotonNetwork.inRoom || Caching.IsVersionCached(Forest + "Web", 1));
		Host.Send(rows[0], "OnClick");
		Host.Run(0.5f);
		Assert.True(Caching.IsVersionCached(Forest + "Web", 1));
		Assert.Equal("Open", PhotonNetwork.room.name);
		// No nick was saved, so the player name is a generated "Player" plus a number.
		Assert.Matches("^Player \\d+$", PhotonNetwork.playerName);
		Assert.Equal("Forest", Application.loadedLevelName);
	}

	[Fact]
	public void RoomButtonJoinsBuiltInMap()
	{
		mSelectListRoomButton[] rows = RoomList();
		mDownloadMap maps = (mDownloadMap)Game.FindComponent(typeof(mDownloadMap));
		// With downloads off and Forest in the built-in list, the join loads the scene from the
		// bundled asset, so nothing enters the download cache.
		maps.downloadMaps = false;
		maps.mapsList = new[] { new mDownloadMap.MapClass { mapName = "Forest", map = new TextAsset("Forest") } };
		Host.Send(rows[0], "OnClick");
		Host.Run(0.5f);
		Assert.False(Caching.IsVersionCached(Forest + "Web", 1));
		Assert.Equal("Open", PhotonNetwork.room.name);
		Assert.Equal("Forest", Application.loadedLevelName);
	}

	[Fact]
	public void CreateServerNameAndMaxPlayers()
	{
		Ui.Load<mPanelSystem>("mMenu");
		// A room with this name already exists, so typing it later counts as a taken name.
		PhotonServer.AddRoom("Taken", "Forest", 10, Game.MapProperties("Forest"), 1);
		Ui.Show("CreateServer");
		mCreateServer cs = (mCreateServer)Game.FindComponent(typeof(mCreateServer));
		Assert.Matches("^Room \\d+$", cs.serverName.value);
		// Max players follow the slider's bands, only inside its change callback.
		UISlider slider = GameObject.Find("MaxPlayersSlider").GetComponent<UISlider>();
		// Each slider value is paired with the count expected in both the field and the label.
		float[] values = { 0, 0.165f, 0.35f, 0.5f, 0.65f, 0.85f, 0.2f };
		int[] counts = { 4, 6, 8, 10, 12, 14, 16 };
		for (int i = 0; i < values.Length; i++)
		{
			slider.value = values[i];
			Assert.Equal(counts[i] + " " + counts[i], cs.maxPlayers + " " + cs.maxPlayersLabel.text);
		}
		// Setting the field and calling SetMaxPlayers outside the slider's callback doesn't
		// re-derive the count from the slider, so 6 stays.
		cs.maxPlayers = 6;
		cs.SetMaxPlayers();
		Assert.Equal(6, cs.maxPlayers);
		// A taken or empty name becomes a random one; bad words are blocked out.
		string[][] cases = { new[] { "Taken", "^Room \\d+$" }, new[] { "", "^Room \\d+$" }, new[] { "Mine", "^Mine$" }, new[] { "IDIOT den", "^[^a-zA-Z ]{5} den$" } };
		foreach (string[] c in cases)
		{
			Ui.Type("ServerNameInput " + c[0]);
			Assert.Matches(c[1], Ui.Text("ServerNameInput"));
		}
	}

	[Fact]
	public void MenuNickAndRoomNameRules()
	{
		Ui.Load<PlayerPanelSystem>("Menu");
		// The first load generates and saves a "Player" nick with a number, and the input shows
		// it.
		string nick = ObscuredPrefs.GetString("Nick");
		Assert.Matches("^Player \\d+$", nick);
		Assert.Equal(nick, Ui.Text("NickInput"));
		// An empty submission keeps the saved nick; an empty room name, by contrast, is replaced
		// with a generated "Room" name.
		Ui.Type("NickInput");
		Assert.Equal(nick, Ui.Text("NickInput"));
		Ui.Type("NickInput Alice");
		Assert.Equal("Alice", ObscuredPrefs.GetString("Nick"));
		Ui.Type("RoomNameInput");
		Assert.Matches("^Room \\d+$", Ui.Text("RoomNameInput"));
	}

	[Fact]
	public void AccountPanelAndNickRules()
	{
		ObscuredPrefs.SetString("Nick", "Bob");
		ObscuredPrefs.SetInt("Kills", 7);
		Ui.Load<mPanelSystem>("mMenu");
		Ui.Click("AccountButton");
		// Money reads 0 because no coins were saved; the nick and the kills come from
		// ObscuredPrefs.
		Assert.Equal("Bob Money: 0 Kills: 7", Ui.Text("NickInput") + " " + Ui.Text("AccountCoins") + " " + Ui.Text("AccountKills"));
		// Too short or the reserved name: a random nick; bad words blocked out; the result saved.
		string[][] cases = { new[] { "a", "^Player \\d+$" }, new[] { "MiRoLia", "^Player \\d+$" }, new[] { "big Stupid", "^big [^a-zA-Z ]{6}$" }, new[] { "Al", "^Al$" } };
		foreach (string[] c in cases)
		{
			Ui.Type("NickInput " + c[0]);
			Assert.Matches(c[1], Ui.Text("NickInput"));
			Assert.Equal(Ui.Text("NickInput"), ObscuredPrefs.GetString("Nick"));
		}
		// The test-version flag lifts the reserved-name rule; finally resets the static flag so
		// later tests see the default.
		VersionManager.testVersion = true;
		try
		{
			Ui.Type("NickInput Mirolia");
			Assert.Equal("Mirolia", ObscuredPrefs.GetString("Nick"));
		}
		finally
		{
			VersionManager.testVersion = false;
		}
	}
}
