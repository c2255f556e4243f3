// The two menu scenes: the m-prefixed menu (build index 1) and MenuSystem's menu (build index 2).
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public static partial class Game
{
	// The m-prefixed menu: panels switched with mPanelSystem, the room list, shop, settings, account.
	static void BuildMMenu()
	{
		// BuildMMenu hangs everything under one "UI Root" carrying SceneRoot, so the CollectRoot
		// broadcast in Game.Roots returns it and FindComponent can search this whole menu from
		// that root.
		GameObject ui = Make("UI Root");
		ui.AddComponent<SceneRoot>();
		// Keep makes each of these only when no object of that name is found, so loading this menu
		// again after a game does not add a second LevelWasLoaded or AdSystem beside the one that
		// survived the load.
		Keep("LevelWasLoaded", typeof(LevelWasLoaded));
		Keep("AdSystem", typeof(AdSystem));

		// The menu's systems share one MenuSystems object; the buttons below reach them through
		// ClickHook, whose click hands the target, method name and argument to Game.Call.
		GameObject sys = Make("MenuSystems", ui);
		mPanelSystem panels = sys.AddComponent<mPanelSystem>();
		mSimpleLabel simple = sys.AddComponent<mSimpleLabel>();
		mMessagePanel message = sys.AddComponent<mMessagePanel>();
		mDownloadMap download = sys.AddComponent<mDownloadMap>();
		download.downloadMaps = true;
		download.mapsList = new mDownloadMap.MapClass[0];
		sys.AddComponent<mPhotonSettings>();
		mCloudSystem cloud = sys.AddComponent<mCloudSystem>();
		mSelectRegion region = sys.AddComponent<mSelectRegion>();
		sys.AddComponent<mSelectServer>();

		// Only Menu starts active; the other five panels are deactivated here, whereas BuildMenu
		// leaves its panels active and parks them 1500 units to the right.
		GameObject root = Make("Panels", ui);
		GameObject menu = Panel("Menu", root);
		GameObject shop = Hide(Panel("Shop", root));
		GameObject settings = Hide(Panel("Settings", root));
		GameObject account = Hide(Panel("Account", root));
		GameObject cloudPanel = Hide(Panel("Cloud", root));
		GameObject create = Hide(Panel("CreateServer", root));
		panels.panelsRoot = root;
		panels.defaultPanel = menu;
		panels.panels = new GameObject[] { menu, shop, settings, account, cloudPanel, create };
		// Each panel other than Menu gets a Back button named after it, e.g. "ShopBack"; its click
		// makes Game.Call look for a one-parameter Show on mPanelSystem or its base types and
		// convert "Menu" to that parameter's type, parsing an enum name or else using
		// Convert.ChangeType with the invariant culture.
		foreach (GameObject p in new[] { shop, settings, account, cloudPanel, create })
			Button(p.name + "Back", p, "Back", panels, "Show", "Menu");

		simple.label = Label("SimpleLabel", ui);
		simple.label.gameObject.SetActive(false);
		message.messagePanel = Hide(Panel("MessagePanel", ui));
		message.textLabel = Label("MessageText", message.messagePanel);
		// Button put its caption on a UILabel on the button's own object, so buttonLabel is that
		// same label, starting with the text "OK".
		message.buttonLabel = Button("MessageButton", message.messagePanel, "OK", message, "OnButtonClick").GetComponent<UILabel>();

		// Main menu: the room list, news, language, links.
		mOthers others = menu.AddComponent<mOthers>();
		others.versionLabel = Label("Version", menu);
		others.logo = Label("Logo", menu);
		GameObject list = Make("RoomList", menu);
		mSelectList select = list.AddComponent<mSelectList>();
		select.root = list.AddComponent<UIScrollView>();
		select.gamePlayers = Label("GamePlayers", menu);
		// The room row is a hidden template under the list; only this one row is built here.
		GameObject row = Hide(Make("RoomButton", list));
		mSelectListRoomButton rb = row.AddComponent<mSelectListRoomButton>();
		rb.backgroundSprite = row.AddComponent<UISprite>();
		rb.serverName = Label("ServerName", row);
		rb.mapName = Label("MapName", row);
		rb.maxPlayers = Label("MaxPlayers", row);
		select.roomButton = row;
		Button("RefreshButton", menu, "Refresh", select, "UpdateListClick");
		mUpdateList news = Make("News", menu).AddComponent<mUpdateList>();
		news.label = news.gameObject.AddComponent<UILabel>();
		news.downloadText = true;
		GameObject lang = Make("Language", ui);
		lang.AddComponent<mLanguage>().label = lang.AddComponent<UILabel>();
		Button("ShopButton", menu, "Shop", panels, "Show", "Shop");
		Button("SettingsButton", menu, "Settings", panels, "Show", "Settings");
		// ClickHook.OnClick runs Game.Call before EventDelegate.Execute, so this click first calls
		// Show with "Account" and only then dispatches "AccountPanel".
		Button("AccountButton", menu, "Account", panels, "Show", "Account").onClick.Add(new EventDelegate(() => DispatcherSystem.Dispatch("AccountPanel")));
		Button("CloudButton", menu, "Cloud", cloud, "OnCloudClick");
		Button("CreateServerButton", menu, "Create server", panels, "Show", "CreateServer");
		Button("ExitButton", menu, "Exit", others, "OnExit");

		// Shop: coins, three skins (the first is free and selected), one skill.
		GameObject coins = Make("ShopCoins", shop);
		coins.AddComponent<mShopCoinsLabel>().label = coins.AddComponent<UILabel>();
		// Prices go by skin index: Skin0 costs 0, Skin1 100 and Skin2 250, since skinSelect and
		// coins both come from the same i.
		int[] prices = { 0, 100, 250 };
		for (int i = 0; i < prices.Length; i++)
		{
			GameObject s = Make("Skin" + i, shop);
			mShopSkin skin = s.AddComponent<mShopSkin>();
			skin.skinSelect = i;
			skin.coins = prices[i];
			skin.button = Button("Skin" + i + "Buy", s, "Buy", skin, "BuySelectSkin").GetComponent<UILabel>();
			skin.coinsLabel = Label("Skin" + i + "Price", s);
		}
		GameObject sk = Make("HealthSkill", shop);
		mShopSkill skill = sk.AddComponent<mShopSkill>();
		skill.prefsName = "HealthSkillHunter";
		// The three skill prices are int literals turned into ObscuredInt by that type's implicit
		// conversion from int.
		skill.coins = new ObscuredInt[] { 50, 100, 200 };
		skill.labelCoins = Label("HealthSkillPrice", sk);
		skill.labelPercent = Label("HealthSkillLevel", sk);
		skill.buyButton = Button("HealthSkillBuy", sk, "Buy", skill, "Buy").gameObject;

		// Settings.
		GraphicsSystem graphics = Make("Graphics", settings).AddComponent<GraphicsSystem>();
		graphics.slider = Make("GraphicsSlider", settings).AddComponent<UISlider>();
		graphics.label = Label("GraphicsLabel", settings);
		SensitivitySettings sens = Make("Sensitivity", settings).AddComponent<SensitivitySettings>();
		sens.sliderX = Make("SensitivityXSlider", settings).AddComponent<UISlider>();
		sens.sliderY = Make("SensitivityYSlider", settings).AddComponent<UISlider>();
		sens.labelX = Label("SensitivityX", settings);
		sens.labelY = Label("SensitivityY", settings);
		// The sliders' change hooks, as the inspector wires them.
		graphics.slider.onChange.Add(new EventDelegate(() => graphics.SaveGraphics(graphics.slider.value)));
		sens.sliderX.onChange.Add(new EventDelegate(() => sens.X(sens.sliderX.value)));
		sens.sliderY.onChange.Add(new EventDelegate(() => sens.Y(sens.sliderY.value)));
		NGUIToggle toggle = Make("FPSToggle", settings).AddComponent<NGUIToggle>();
		toggle.prefsName = "FPS Meter";
		toggle.defaultBool = true;
		toggle.isDispatcher = true;
		toggle.tick = Make("FPSTick", toggle.gameObject);
		toggle.tick.AddComponent<UISprite>();
		GameObject controls = Make("ControlsSize", settings);
		// The five children named "0" to "4" are the items UICenterOnChild can centre on; adding
		// or removing one changes how many sizes there are to pick.
		for (int i = 0; i < 5; i++) Make(i.ToString(), controls);
		NGUIScrollView scroll = controls.AddComponent<NGUIScrollView>();
		scroll.mScript = controls.AddComponent<UICenterOnChild>();
		scroll.prefsName = "ControlsSize";
		region.selectRegionBackground = Make("RegionMarker", settings).transform;
		// The button layout: a draggable copy of each on-screen button where it stands, and Default.
		GameObject layout = Make("ButtonLayout", settings);
		// One draggable copy for each entry in buttonPlaces, seven in all, each at the spot where
		// ScreenButton puts the in-game button with the same key, e.g. FireDrag at (540, -200, 0);
		// a key added to buttonPlaces shows up here too.
		foreach (KeyValuePair<string, Vector3> place in buttonPlaces)
		{
			GameObject item = Make(place.Key + "Drag", layout);
			item.transform.localPosition = place.Value;
			item.AddComponent<UISprite>();
			item.AddComponent<ChangeButtons>().nameButton = place.Key;
		}
		// With a null target ClickHook skips Game.Call, so this button only dispatches
		// "ChangeButtonDefault".
		Button("Default", layout, "Default", null, null).onClick.Add(new EventDelegate(() => DispatcherSystem.Dispatch("ChangeButtonDefault")));

		// Account: the script starts with the menu; its fields are the Account panel's widgets.
		// The inputs' submit hooks are wired as the inspector wires them.
		mAccountLoginRegister acc = sys.AddComponent<mAccountLoginRegister>();
		acc.nickInput = InputField("NickInput", account);
		acc.coinsLabel = Label("AccountCoins", account);
		acc.killsLabel = Label("AccountKills", account);
		acc.idLabel = Label("AccountId", account);
		acc.jsonAccounts = account.AddComponent<JsonAccountExport>();
		// The submit hook is bound to this acc instance's OnSubmit, while the input itself sits in
		// the Account panel, which starts hidden.
		acc.nickInput.onSubmit.Add(new EventDelegate(acc.OnSubmit));
		Button("LoadButton", cloudPanel, "Load", cloud, "OnLoadData");
		Button("SaveButton", cloudPanel, "Save", cloud, "OnSaveData");

		// Create server.
		mCreateServer cs = create.AddComponent<mCreateServer>();
		cs.serverName = InputField("ServerNameInput", create);
		// maxPlayers, the label text "10" and the slider value below are set separately, so a
		// change to the starting count has to be made in all three to keep them in agreement.
		cs.maxPlayers = 10;
		cs.serverName.onSubmit.Add(new EventDelegate(cs.OnSubmitServerName));
		cs.maxPlayersLabel = Label("MaxPlayersLabel", create, "10");
		// The slider's handle starts at 10 players, as the inspector holds it.
		UISlider maxSlider = Make("MaxPlayersSlider", create).AddComponent<UISlider>();
		maxSlider.value = 0.5f;
		maxSlider.onChange.Add(new EventDelegate(cs.SetMaxPlayers));
		// The panel's map row, with the map as the inspector holds it (JsonMaps.json's Forest).
		GameObject mapRow = Make("Map: Forest", create);
		mapRow.AddComponent<UILabel>().text = "Forest";
		// The row's label text and the map's mapName are both "Forest"; the label is only what is
		// shown, and the MapClass carries the name, URL and version.
		mapRow.AddComponent<mSelectMap>().map = new mSelectMap.MapClass { mapName = "Forest", mapUrl = "https://files.example/Maps/Forest", mapVersion = 1 };

		FPSMeter fps = Make("FPSMeter", ui).AddComponent<FPSMeter>();
		fps.label = Label("FPSLabel", fps.gameObject);
	}

	// An object that keeps itself across loads (DontDestroyOnLoad): made once, not again by the next menu.
	static void Keep(string name, System.Type script)
	{
		// GameObject.Find looks only at active objects by name, so this check depends on the kept
		// object staying active and keeping exactly this name.
		if (GameObject.Find(name) == null) Make(name).AddComponent(script);
	}

	// MenuSystem's menu: panels are hidden by moving them right, as MenuSystem and UIPanelManager do.
	static void BuildMenu()
	{
		// Unlike BuildMMenu, this menu keeps only LevelWasLoaded and does not add AdSystem.
		GameObject ui = Make("UI Root");
		ui.AddComponent<SceneRoot>();
		Keep("LevelWasLoaded", typeof(LevelWasLoaded));

		GameObject sys = Make("MenuSystem", ui);
		MenuSystem ms = sys.AddComponent<MenuSystem>();
		MenuLabelSystem labels = sys.AddComponent<MenuLabelSystem>();
		UIPanelManager pm = sys.AddComponent<UIPanelManager>();

		GameObject root = Make("Panels", ui);
		GameObject main = Panel("MainPanel", root);
		// Park sets localPosition to 1500 units right and leaves the panel active; a ClickHook's
		// show list brings a panel back by resetting its localPosition to zero.
		GameObject start = Park(Panel("StartGamePanel", root));
		GameObject servers = Park(Panel("ServerListPanel", root));
		GameObject create = Park(Panel("CreateServerPanel", root));
		GameObject maps = Park(Panel("SelectMapPanel", root));
		labels.panels = root.transform;
		// The menu label and the update panel start parked in the same way as the panels.
		labels.label = Park(Label("MenuLabel", ui).gameObject).GetComponent<UILabel>();
		labels.updatePanel = Park(Panel("UpdatePanel", ui)).transform;
		Label("UpdateText", labels.updatePanel.gameObject, "A new version is out");
		MenuOthers others = sys.AddComponent<MenuOthers>();
		Button("DownloadButton", labels.updatePanel.gameObject, "Download", others, "DownloadNewVersion");
		pm.menu = main;
		pm.startGame = start;
		pm.serverList = servers;
		pm.createServer = create;
		pm.selectMap = maps;

		// Main panel: nick, version, players, connect.
		PlayerPanelSystem player = main.AddComponent<PlayerPanelSystem>();
		player.InputNickName = InputField("NickInput", main);
		// InputField put the UIInput and its UILabel on one object, so this GetComponent returns
		// the same label as InputNickName.label.
		player.InputNickNameLabel = player.InputNickName.GetComponent<UILabel>();
		player.InputNickName.onSubmit.Add(new EventDelegate(player.OnSubmitNickName));
		ms.others = new MenuSystem.OthersClass();
		ms.others.version = Label("Version", main);
		ms.others.playersInGame = Label("PlayersInGame", main);
		// Label returns a UILabel, but Hide takes a GameObject, hence the .gameObject before it.
		ms.others.testVersion = Hide(Label("TestVersion", main, "Test version").gameObject);
		Button("ConnectButton", main, "Play", ms, "OnConnectToPhoton");
		Button("ExitButton", main, "Exit", ms, "OnExitGame");
		Button("GroupButton", main, "Community", others, "OpenGroup");
		MoreUpdateList more = Make("MoreUpdates", main).AddComponent<MoreUpdateList>();
		more.updateListLabel = more.gameObject.AddComponent<UILabel>();
		ms.connectToPhoton = new MenuSystem.ConnectToPhotonClass { menuPanel = main, startGamePanel = start };

		// Start game: to the server list or to creating a server.
		ClickHook toList = Button("ServerListButton", start, "Servers", ms, "GetServerManagerList");
		// On click, ClickHook parks the hide list first, then moves the show list to zero, then
		// calls GetServerManagerList, so the server list is already in place when the call runs.
		toList.show = new[] { servers };
		toList.hide = new[] { start };
		// Create server brings in both the create panel and the map panel at once, and the Back
		// button below parks both again.
		ClickHook toCreate = Button("CreateServerButton", start, "Create server", null, null);
		toCreate.show = new[] { create, maps };
		toCreate.hide = new[] { start };

		// Server list with its row template.
		GameObject grid = Make("ServerList", servers);
		// The server row is a hidden template; serverManager gets the template and the grid it
		// belongs under.
		GameObject row = Hide(Make("ServerRow", grid));
		ServerInfo info = row.AddComponent<ServerInfo>();
		info.background = row.AddComponent<UISprite>();
		info.roomIsFullColor = new Color(1, 0, 0, 1);
		info.serverName = Label("ServerName", row);
		info.mapName = Label("MapName", row);
		info.maxPlayers = Label("Players", row);
		ms.serverManager = new MenuSystem.ServerManagerClass { serverLabel = row, serverParent = grid.transform };
		Button("RefreshButton", servers, "Refresh", ms, "GetServerManagerList");
		ClickHook back = Button("ServersBackButton", servers, "Back", null, null);
		back.show = new[] { start };
		back.hide = new[] { servers };

		// Create server: room name and the max-players picker (children named by the count).
		ms.createServer = new MenuSystem.CreateServerClass();
		ms.createServer.roomNameInput = InputField("RoomNameInput", create);
		ms.createServer.serverName = ms.createServer.roomNameInput.GetComponent<UILabel>();
		ms.createServer.roomNameInput.onSubmit.Add(new EventDelegate(ms.OnSubmitNameRoom));
		GameObject picker = Make("MaxPlayers", create);
		// The picker's children are named by player count, and centeredObject is looked up by the
		// name "10", so that name has to stay in this list.
		foreach (string n in new[] { "4", "6", "8", "10", "12", "16" }) Make(n, picker);
		ms.createServer.maxPlayers = picker.AddComponent<UICenterOnChild>();
		ms.createServer.maxPlayers.centeredObject = picker.transform.FindChild("10").gameObject;
		ClickHook cancel = Button("CreateBackButton", create, "Back", null, null);
		cancel.show = new[] { start };
		cancel.hide = new[] { create, maps };

		// Map list: headings, the parent and the row template.
		ms.createServerSelectMap = new MenuSystem.CreateServerSelectMap();
		ms.createServerSelectMap.jsonUrl = JsonMapsUrl;
		ms.createServerSelectMap.jsonTestUrl = JsonMapsUrl;
		ms.createServerSelectMap.downloadedMaps = Label("DownloadedMaps", maps, "Downloaded maps").transform;
		ms.createServerSelectMap.downloadableMaps = Label("DownloadableMaps", maps, "Maps to download").transform;
		GameObject mapList = Make("MapList", maps);
		// The map row is another hidden template, with its MapSelect label on the row's own
		// object.
		GameObject mapRow = Hide(Make("MapRow", mapList));
		mapRow.AddComponent<MapSelect>().label = mapRow.AddComponent<UILabel>();
		ms.createServerSelectMap.mapSelect = mapRow;
		ms.createServerSelectMap.mapsParent = mapList.transform;
	}
}
