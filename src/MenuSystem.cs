using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Основной скрипт.
public class MenuSystem : MonoBehaviour
{
	// Панель для перехода к списку серверов, создания сервера, вообще для работы.	
	public ConnectToPhotonClass connectToPhoton;
	// Все для листа серверов.
	public ServerManagerClass serverManager;
	// Настройки для создания сервера.
	public CreateServerClass createServer;
	// Настройки для листа карт.
	public CreateServerSelectMap createServerSelectMap;
	// Остальное.
	public OthersClass others;
	
	// Instance.
	public static MenuSystem instance;	
	
	/// <summary>
	/// Sets the static instance first thing in Start, so other scripts that reach
	/// MenuSystem.instance before this Start runs will find it null.
	/// </summary>
	private void Start()
	{
		instance = this;
		
		// Устанавливаем проверку для инпута.
		qInputSet();
		
		// Устанавливаем для PhotonNetwork AutomaticallySyncScene = true. Это необходимо, чтобы после Host/Client клиенты подгрузили уровень.
		PhotonNetwork.automaticallySyncScene = true;
		
		// Устанавливаем текущую версию для метки.		
		others.version.text = VersionManager.bundleVersion;
		
		// Нужно мне только навсякий случай рандомным имя сервера поставить, не придется менять, если пользователь забудет.
		createServer.roomNameInput.value = "Room " + Random.Range(0, 999);
				
		// Unloads any asset bundle held over from a previous level before the map list is fetched
		// again.
		AssetBundleSystem.Unload(true);
		// Fetches the map list only while isUpdateList is still false; a successful load sets it,
		// so later calls do nothing.
		OnCheckJson();
		
		// В редакторе при необходимости очищаем кеш.
		if (createServer.isClearCache && Application.platform == RuntimePlatform.WindowsEditor)
		{
			Caching.CleanCache();
		}
				
		// Если это тестовая версия, окошечко покажется.
		if (VersionManager.testVersion)
		{
			others.testVersion.SetActive(true);
		}
			
		// Проверяет версию игры и ставит срок окончания.
		MenuLabelSystem.instance.CheckGameVersion();
	}
		
	/// <summary>
	/// Refreshed every frame because no Photon callback delivers the total player count.
	/// </summary>
	private void Update()
	{
		// Игроков на сервере. Do in update, because события фотона это не могут доставать.
		others.playersInGame.text = "Players in game: " + PhotonNetwork.countOfPlayers;
	}
	
	/// <summary>
	/// Binds the key and axis names that gameplay scripts look up through qInputSettings.
	/// </summary>
	private void qInputSet()
	{
		qInputSettings.SetKey("Fire", KeyCode.Mouse0);
		qInputSettings.SetKey("Jump", KeyCode.Space);
		qInputSettings.SetKey("Rotate", KeyCode.R);
		qInputSettings.SetKey("StandartPosition", KeyCode.F);
		
		qInputSettings.SetAxis("Horizontal", "Horizontal");
		qInputSettings.SetAxis("Vertical", "Vertical");
		qInputSettings.SetAxis("Mouse X", "Mouse X");
		qInputSettings.SetAxis("Mouse Y", "Mouse Y");
	}
	
	// Первый вход так называемый.
	public void OnConnectToPhoton()
	{
		if (!PhotonNetwork.connected)
		{
			// The bundle version is passed as the game version, so only clients with the same
			// bundle version are matched together.
			PhotonNetwork.ConnectUsingSettings(VersionManager.bundleVersion);
				
			MenuLabelSystem.instance.ShowLabel("Connecting...");
			
			// Moving a panel 1500 units to the right is how panels are hidden here; Vector3.zero
			// shows them.
			connectToPhoton.menuPanel.transform.localPosition = Vector3.right * 1500;
		}
		else
		{
			connectToPhoton.menuPanel.transform.localPosition = Vector3.right * 1500;
			connectToPhoton.startGamePanel.transform.localPosition = Vector3.zero;
				
			MenuLabelSystem.instance.HideLabel();
		}
	}

	// Вызываеться при подключении к фотону.
	private void OnConnectedToPhoton()
	{
		// меняем панели.
		connectToPhoton.startGamePanel.transform.localPosition = Vector3.zero;
		MenuLabelSystem.instance.HideLabel();
	}

	// Вызываеться при неуспешном подключении к фотону.
	private void OnFailedToConnectToPhoton(ExitGames.Client.Photon.StatusCode status)
	{
	}
	
	// Связанно с подключением к серверам.
	// Получает список серверов.	
	public void GetServerManagerList()
	{
		print("GetServerManagerList");
		
		// Если список серверов ранее не обновлялся, создаем метки.
		if (serverManager.serverList.Count == 0)
		{
			// Создается массив, куда скидывается весь список доступных серверов.
			RoomInfo[] servers = PhotonNetwork.GetRoomList();
			
			print("Созданных серверов: " + servers.Length);
			
			// Проходит по всему списку дотступных интернетов.
			for (int i = 0; i < servers.Length; i++)
			{
				// Создает префаб метки.
				GameObject newLabel = (GameObject)Instantiate(serverManager.serverLabel, Vector3.zero, Quaternion.identity);
				
				// Делает его родителем сеток.
				newLabel.transform.parent = serverManager.serverParent;

				// Логично.
				newLabel.transform.localPosition = new Vector3(60, 110 + (i * -26), 0);
				
				// Эта движуха НЕ почему-то ставит локасьл скейл в 1. Ставлю сам.
				newLabel.transform.localScale = Vector3.one;
				
				// Скидываяем информацию.
				newLabel.GetComponent<ServerInfo>().SetServerInfo(servers[i]);
				
				// Включаем объект.
				newLabel.SetActive(true); 
				
				// Скидываем метку в общий лист.
				serverManager.serverList.Add(newLabel);
			}
		}
		else // Если список серверов ранее обновлялся, обновляем метки.
		{
			// Rebuilding destroys all labels and then calls GetServerManagerList again, which sees
			// an empty list and builds fresh ones.
			UpdateServerManagerList();
		}
	}
	
	// Метод обновления ServerManagerList.
	public void UpdateServerManagerList()
	{
		print("UpdateServerManagerList");
		
		// Перебераем список меток, удаляя по одной за раз.
		for (int i = 0; i < serverManager.serverList.Count; i++)
		{
			GameObject go = serverManager.serverList[i];
			// Destroy is deferred until the end of the frame, but the list is cleared straight
			// after, so no stale entries are kept.
			Destroy(go);
		}
		
		// Очищаем лист, нам он больше не нужен.
		serverManager.serverList.Clear();
		
		// По заново запрашиваем метки.
		GetServerManagerList();
	}
	
	// Проверяет json файл.
	public void OnCheckJson()
	{	
		// Clears both map lists and the spawned rows before downloading, so a reload never
		// duplicates entries.
		if (!createServerSelectMap.isUpdateList)
		{
			for (int i = 0; i < createServerSelectMap.mapsList.Count; i++)
			{
				Destroy(createServerSelectMap.mapsList[i]);
			}
			createServerSelectMap.mapsList.Clear();
			createServerSelectMap.jsonCacheMapInfo.Clear();
			createServerSelectMap.jsonDownloadableMapInfo.Clear();
			StartCoroutine("LoadMapJson");
		}
	}
	
	// Загружает json файл и создает карты.
	private IEnumerator LoadMapJson()
	{			
		string url = string.Empty;
		
		if (VersionManager.testVersion)
		{
			url = createServerSelectMap.jsonTestUrl;
		}
		else
		{
			url = createServerSelectMap.jsonUrl;
		}
		
		WWW www = new WWW(url);
		
		yield return www;
		
		// On a network error the flag stays false, so the next OnCheckJson call tries again.
		if (string.IsNullOrEmpty(www.error))
		{
			createServerSelectMap.isUpdateList = true;
			createServerSelectMap.json = Boomlagoon.JSON.JSONArray.Parse(www.text);
			
			OnCreateJsonMapList();
		}
	}
	
	// Создает карты из json файла.
	private void OnCreateJsonMapList()
	{	
		Boomlagoon.JSON.JSONArray json = createServerSelectMap.json;
		
		for (int i = 0; i < json.Length; i++)
		{
			// Each inner array is a flat run of triples (name, url, version), so d steps by 3. A
			// length that is not a multiple of 3 reads past the end.
			for (int d = 0; d < json[i].Array.Length; d = d + 3)
			{
				// Maps already cached at this exact version go in the cached group; all others go
				// in the downloadable group.
				if (Caching.IsVersionCached(json[i].Array[d + 1].Str + (Application.platform != RuntimePlatform.Android ? "Web" : ""), (int)json[i].Array[d + 2].Number))
				{
					Boomlagoon.JSON.JSONObject newObject = new Boomlagoon.JSON.JSONObject();
					
					newObject.Add("mapName", json[i].Array[d].Str);
					newObject.Add("mapUrl", json[i].Array[d + 1].Str);
					newObject.Add("mapVersion", (int)json[i].Array[d + 2].Number);
					
					createServerSelectMap.jsonCacheMapInfo.Add(newObject);
				}
				else
				{	
					Boomlagoon.JSON.JSONObject newObject = new Boomlagoon.JSON.JSONObject();
					
					newObject.Add("mapName", json[i].Array[d].Str);
					newObject.Add("mapUrl", json[i].Array[d + 1].Str);
					newObject.Add("mapVersion", (int)json[i].Array[d + 2].Number);
					
					createServerSelectMap.jsonDownloadableMapInfo.Add(newObject);
				}
			}
		}
		
		// Ставлю позицию кеширующей подписи.
		createServerSelectMap.downloadedMaps.localPosition = new Vector3(-100, 100, 0);
		
		float lastPosY = createServerSelectMap.downloadedMaps.localPosition.y;
		
		// Создаем кеширующиеся карты.
		for (int i = 0; i < createServerSelectMap.jsonCacheMapInfo.Count; i++)
		{
			GameObject newObject = (GameObject)Instantiate(createServerSelectMap.mapSelect, Vector3.zero, Quaternion.identity);
			
			newObject.transform.parent = createServerSelectMap.mapsParent;
			newObject.transform.localScale = Vector3.one;
			
			// Формулка, по которой создаются карты. Попробуйте, если не поймете как работает, посмотрите на can файс.
			lastPosY = 100 - ((i + 1) * 30);
			
			newObject.transform.localPosition = new Vector3(-100, lastPosY, 0);
			newObject.GetComponent<MapSelect>().SetSettings(createServerSelectMap.jsonCacheMapInfo[i]);
			newObject.SetActive(true);
			
			createServerSelectMap.mapsList.Add(newObject);
		}
		
		// Leaves a 30-unit gap for the downloadable heading. With three cached rows it lands at
		// -20, and its rows start at -50.
		lastPosY = lastPosY - 30;
		
		// Ставлю позицию НЕ кеширующей подписи.
		createServerSelectMap.downloadableMaps.localPosition = new Vector3(-100, lastPosY, 0);
		
		
		for (int i = 0; i < createServerSelectMap.jsonDownloadableMapInfo.Count; i++)
		{
			GameObject newObject = (GameObject)Instantiate(createServerSelectMap.mapSelect, Vector3.zero, Quaternion.identity);
			
			newObject.transform.parent = createServerSelectMap.mapsParent;
			newObject.transform.localScale = Vector3.one;
			
			// Формулка, по которой создаются карты. Попробуйте, если не поймете как работает, посмотрите на can файс.
			newObject.transform.localPosition = new Vector3(-100, lastPosY - ((i + 1) * 30), 0);
			
			newObject.GetComponent<MapSelect>().SetSettings(createServerSelectMap.jsonDownloadableMapInfo[i]);
			newObject.SetActive(true);
			
			createServerSelectMap.mapsList.Add(newObject);
		}
	}
	
	// Создает сервер.
	public void StartCreateServer(RoomInfo roomInfo)
	{
		print("StartCreateServer");
		
		MenuLabelSystem.instance.ShowLabel("Download the map. Please wait...");
		
		UIPanelManager.instance.OnLoadPanel();
		
		createServer.roomInfo = roomInfo;
		StartCoroutine("DownloadLoadingMap", true);
	}
	
	// Входил на сервер.
	public void StartJoinServer(RoomInfo roomInfo)
	{
		print("StartJoinServer");
		
		MenuLabelSystem.instance.ShowLabel("Download the map. Please wait...");
		
		UIPanelManager.instance.OnLoadPanel();
		
		createServer.roomInfo = roomInfo;
		StartCoroutine("DownloadLoadingMap", false);
	}
	
	// Загружает карту, через создания сервера или входа на сервер.
	private IEnumerator DownloadLoadingMap(bool isCreateServer)
	{
		string endUrl = string.Empty;
		
		// Every platform except Android appends "Web" to the bundle URL, so each map needs a
		// separate build per target.
		if (Application.platform != RuntimePlatform.Android)
		{
			endUrl = "Web";
		}
		
		string mapUrl = RoomCustomPropertiesStatic.GetMapUrl(createServer.roomInfo);
		
		// Карта должна быть из загруженного списка карт.
		if (!IsListedMapUrl(mapUrl))
		{
			MenuLabelSystem.instance.ShowLabel("Unknown map.");
			
			vp_Timer.In(2, delegate()
			{
				MenuLabelSystem.instance.HideLabel();
				
				UIPanelManager.instance.OnLoadPanelError();
			});
			
			yield break;
		}
		
		// Uses the room's map version as the cache key, so a higher version forces a fresh
		// download.
		WWW www = WWW.LoadFromCacheOrDownload(mapUrl + endUrl, RoomCustomPropertiesStatic.GetMapVersion(createServer.roomInfo));
		
		yield return www;
		
		if (!string.IsNullOrEmpty(www.error))
		{
			MenuLabelSystem.instance.ShowLabel(www.error);
			print(www.error);
			
			vp_Timer.In(2, delegate()
			{
				MenuLabelSystem.instance.HideLabel();
				
				UIPanelManager.instance.OnLoadPanelError();
			});
		}
		else
		{	
			createServer.bundle = www.assetBundle;
			
			// Hands the bundle to AssetBundleSystem, which unloads it again in Start when the menu
			// reloads.
			AssetBundleSystem.OnSetBundle(www.assetBundle);
			
			if (isCreateServer)
			{
				CreateServer();
			}
			else
			{
				JoinServer();
			}
		}
	}
	
	// Проверяет, есть ли адрес карты в списке карт из json файла.
	private bool IsListedMapUrl(string mapUrl)
	{
		// An empty or missing URL never matches, even if the list contains an empty entry.
		if (string.IsNullOrEmpty(mapUrl))
		{
			return false;
		}
		
		foreach (Boomlagoon.JSON.JSONObject info in createServerSelectMap.jsonCacheMapInfo)
		{
			if (info.GetString("mapUrl") == mapUrl)
			{
				return true;
			}
		}
		
		foreach (Boomlagoon.JSON.JSONObject info in createServerSelectMap.jsonDownloadableMapInfo)
		{
			if (info.GetString("mapUrl") == mapUrl)
			{
				return true;
			}
		}
		
		return false;
	}
	
	// Создает сервер.
	private void CreateServer()
	{
		MenuLabelSystem.instance.ShowLabel("Loading Level...");
		
		// Getting the name of the room to which the client should connect.
		string roomName = createServer.roomInfo.name;
	
		// Getting the name of the lobby for what level it should show?
		string mapName = RoomCustomPropertiesStatic.GetMapName(createServer.roomInfo);
	
		// Getting the url to download the map.
		string mapUrl = RoomCustomPropertiesStatic.GetMapUrl(createServer.roomInfo);
	
		// Getting the version of the map, I need it that new versions which were changed, someone else downloaded the client version and did not have these changes.
		int mapVersion = RoomCustomPropertiesStatic.GetMapVersion(createServer.roomInfo);

		// Конвертирует все в список фотона.
		ExitGames.Client.Photon.Hashtable roomProperties = RoomCustomPropertiesStatic.CreateRoomHashtable(PhotonNetwork.room, mapName, mapUrl, mapVersion);
		
		// Заносим nick.
		PhotonNetwork.playerName = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("Nick");
		
		// Назначаем максимальное количество игроков.
		
		PhotonNetwork.CreateRoom(roomName, true, true, int.Parse(createServer.maxPlayers.centeredObject.name), roomProperties, RoomCustomPropertiesStatic.lobbyProperties);
	}
	
	// Входи на сервер.
	private void JoinServer()
	{
		MenuLabelSystem.instance.ShowLabel("Loading Level...");
		
		PhotonNetwork.playerName = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("Nick");
		PhotonNetwork.JoinRoom(createServer.roomInfo.name);
	}

	// Вызовется если успешно ЗАШЕЛ в комнату.
	private void OnJoinedRoom()
	{
		// automaticallySyncScene is set in Start, so other clients follow the master's level load.
		// The map name must match a scene in the loaded bundle.
		Application.LoadLevel(RoomCustomPropertiesStatic.GetMapName(createServer.roomInfo));
	}
	
	// Становиться внаглую выход из игры.
	public void OnExitGame()
	{
		Application.Quit();
	}
	
	// При выборе имени, если имя отсутствует, ставит рандом.
	public void OnSubmitNameRoom()
	{
		// Stops an empty room name from being submitted.
		if (string.IsNullOrEmpty(createServer.roomNameInput.value))
		{
			createServer.roomNameInput.value = "Room " + Random.Range(0, 999);
		}
	}
	
	// ---------------------------------------------------------------------
	
	[System.Serializable]
	public class ConnectToPhotonClass
	{
		public GameObject menuPanel;
		public GameObject startGamePanel;
	}
	
	[System.Serializable]
	public class ServerManagerClass
	{
		public List<GameObject> serverList = new List<GameObject>();
		
		public GameObject serverLabel;
		
		public Transform serverParent;
	}
	
	[System.Serializable]
	public class CreateServerClass
	{
		public bool isClearCache;
		public RoomInfo roomInfo;
		public AssetBundle bundle;
		
		public UILabel serverName;
		public UIInput roomNameInput;
		public UICenterOnChild maxPlayers;
	}
	
	[System.Serializable]
	public class CreateServerSelectMap
	{
		// Нужно чтобы точно сервер открылся.
		public bool isUpdateList;
		// Json файл.
		public Boomlagoon.JSON.JSONArray json;
		
		// Это для будущего. Поставте карты не там куда надо сейчас.
		public Transform downloadedMaps;
		public Transform downloadableMaps;
		
		// Префаб метки карт.
		public GameObject mapSelect;
		
		// Родитель, чтобы посортировать.
		public Transform mapsParent;
		
		// json.
		public string jsonUrl = "https://files.example/PropHunt/JsonMaps.json";
		public string jsonTestUrl = "https://files.example/PropHunt/JsonMapsTest.json";
		
		// Json карты кеширующиеся.
		public List<Boomlagoon.JSON.JSONObject> jsonCacheMapInfo = new List<Boomlagoon.JSON.JSONObject>();
		
		// Json карты НЕ кеширующиеся.
		public List<Boomlagoon.JSON.JSONObject> jsonDownloadableMapInfo = new List<Boomlagoon.JSON.JSONObject>();
	
		// Для буссующей очитски, плюс легкопроверки, не можем ли мы уже дальше грузить json или еще нет.
		public List<GameObject> mapsList = new List<GameObject>();
	}
	
	[System.Serializable]
	public class OthersClass
	{
		public UILabel version;
		public UILabel playersInGame;
		
		// Если версия тестовая, появится метка.
		public GameObject testVersion;
	}
}
