/*
 * Each frame pushes tile and offset onto this renderer's own material copy for the main texture.
 */
using UnityEngine;

public class AtlasSystem : MonoBehaviour {
	
	public Vector2 tile;
	public Vector2 offset;
	
	private Material m;
	
	private void Start () {
		m = renderer.material;
	}
	
	private void Update () {
		m.SetTextureOffset("_MainTex", offset);
		m.SetTextureScale("_MainTex", tile);
	}
}
