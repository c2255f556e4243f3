/*
 * Stores the chosen region index (0 Europe, 1 USA, 2 Asia, 3 Japan), which other code reads
 * through the static instance. It also slides a highlight to the clicked button's position over
 * 0.2 seconds.
 */
using UnityEngine;
using Holoville.HOTween;

public class mSelectRegion : MonoBehaviour {
	
	public int selectRegion;
	
	public Transform selectRegionBackground;
	
	public static mSelectRegion instance;
	
	private void Start () {
		instance = this;
	}
	
	public void OnEuropeSelectRegion (Vector3 pos) {
		selectRegion = 0;
		
		HOTween.To(selectRegionBackground, 0.2f, "localPosition", pos);
	}
	
	public void OnUSASelectRegion (Vector3 pos) {
		selectRegion = 1;
		
		HOTween.To(selectRegionBackground, 0.2f, "localPosition", pos);
	}
	
	public void OnAsiaSelectRegion (Vector3 pos) {
		selectRegion = 2;
		
		HOTween.To(selectRegionBackground, 0.2f, "localPosition", pos);
	}
	
	public void OnJapanSelectRegion (Vector3 pos) {
		selectRegion = 3;
		
		HOTween.To(selectRegionBackground, 0.2f, "localPosition", pos);
	}
}
