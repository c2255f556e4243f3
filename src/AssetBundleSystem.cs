/*
 * Keeps one shared asset bundle on an object that survives scene loads and is created on first
 * use. Callers unload the old bundle before a new one is set.
 */
using UnityEngine;

public class AssetBundleSystem : MonoBehaviour {
	
	public AssetBundle bundle;
	
	private static AssetBundleSystem instance;
	
	private void Awake () {
		instance = this;
		
		DontDestroyOnLoad(gameObject);
	}
	
	public static void OnSetBundle (AssetBundle bundle) {
		if (instance == null) {
			GameObject go = new GameObject("AssetBundleSystem");
			// AddComponent runs Awake immediately, so instance is set before the next line uses
			// it.
			go.AddComponent<AssetBundleSystem>();
		}
		
		instance.bundle = bundle;
	}
	
	public static void Unload (bool unloadAll) {
		if (instance != null) {
			if (instance.bundle != null) {
				instance.bundle.Unload(unloadAll);
				instance.bundle = null;
			}
		}
	}
}
