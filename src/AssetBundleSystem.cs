using UnityEngine;

public class AssetBundleSystem : MonoBehaviour {
	
	public AssetBundle bundle;
	
	private static AssetBundleSystem instance;
	
	private void Awake () {
		instance = this;
		
		DontDestroyOnLoad(gameObject);
	}
	
	public static void OnSetBundle (AssetBundle w) {
		if (instance == null) {
			GameObject under = new GameObject("AssetBundleSystem");
			under.AddComponent<AssetBundleSystem>();
		}
		
		instance.bundle = w;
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
