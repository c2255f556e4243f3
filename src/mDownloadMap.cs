/*
 * Loads the chosen map bundle and then runs a callback. It either downloads the bundle through the
 * cache by URL and version, showing a percentage label meanwhile, or builds it from a TextAsset in
 * mapsList matched by name. Both paths unload the previous bundle first and hand the new one to
 * AssetBundleSystem before calling function.
 */
using UnityEngine;
using System.Collections;

public class mDownloadMap : MonoBehaviour {
	
	public Callback function;
	
	public mSelectMap.MapClass selectMap;
	
	public MapClass[] mapsList;
	
	public bool downloadMaps;
	
	private WWW www;
	private int progress;
	private bool isShowProgress;
	
	private string localizeText;
	
	private static mDownloadMap instance;
	
	private void Start () {
		
	  instance = this;	
	}
	
	public delegate void Callback ();
	
	private void Update () {
		if (isShowProgress) {
			progress = (int)(www.progress * 100);
			mSimpleLabel.ShowLabel(localizeText + " "+progress.ToString()+"%");
		}
	}
	
	/// <summary>
	/// Relies on Start having set instance. The map and callback are stored on it for the coroutine
	/// or SetMap to read.
	/// </summary>
	public static void OnDownloadMap(mSelectMap.MapClass map, Callback f) {
		instance.selectMap = map;
		instance.function = f;
		if (instance.downloadMaps) {
			instance.StartCoroutine("DownloadMap");
		}
		else
		{
			instance.SetMap();
		}
	}
	
	private IEnumerator DownloadMap () {
		
		AssetBundleSystem.Unload(true);
		
		string endUrl = string.Empty;
		
		// Non-Android builds fetch a separate bundle whose URL has "Web" appended.
		if (Application.platform != RuntimePlatform.Android) endUrl = "Web";
		
		isShowProgress = true;
		localizeText = Localization.Get("DownloadMap");
		
		www = WWW.LoadFromCacheOrDownload(selectMap.mapUrl + endUrl, selectMap.mapVersion);
		
		yield return www;
		
		isShowProgress = false;
		
		// On error the message shows for two seconds and then the "Menu" panel returns. The
		// callback is not run.
		if (!string.IsNullOrEmpty(www.error))
		{
			mSimpleLabel.ShowLabel(www.error,2f,"Menu");
		}
		else
		{
			AssetBundleSystem.OnSetBundle(www.assetBundle);
			function();
		}
	}
	
	private void SetMap () {
		
		AssetBundleSystem.Unload(true);
		
		byte[] data = OnSelectMap().map.bytes;
		
		AssetBundle bundle = AssetBundle.CreateFromMemoryImmediate(data);
		AssetBundleSystem.OnSetBundle(bundle);
		function();
	}
	
	/// <summary>
	/// Linear search by name. It returns null when no entry matches.
	/// </summary>
	private MapClass OnSelectMap() {
		for (var i = 0; i < mapsList.Length; i++) {
			if (mapsList[i].mapName == selectMap.mapName) {
				return mapsList[i];
			}
		}
		
		return null;
	}
	
	[System.Serializable]
	public class MapClass {
	
		public string mapName;
		
		public TextAsset map;
		
	}
}
