/*
 * Shows a frames-per-second reading on a label, averaged over each updateInterval seconds. It is
 * switched on or off from the "FPS Meter" preference at start and again on every "UpdateOptions"
 * event.
 */
using UnityEngine;
using UnionAssets.FLE;

public class FPSMeter : MonoBehaviour
{
	public UILabel label;
	public float updateInterval = 0.5f;
	private float accum;
	private int frames;
	private float timeleft;
	
	public static FPSMeter instance;
	
	private bool enable = true;
	
	// Use this for initialization
	void Start()
	{
		instance = this;
		
		timeleft = updateInterval;
		
		SetActive(PlayerPrefs.GetInt("FPS Meter", 1) == 1 ? true : false);
		
		DispatcherSystem.AddEventListener("UpdateOptions", OnUpdateOptions);
	}
	
	void Update()
	{
		if(!enable)
		{
			return;
		}
		
		timeleft -= Time.deltaTime;
		// Adds this frame's rate, scaled by timeScale, and the display shows the mean of these
		// rates. For example, frames of 0.02 s and 0.025 s at timeScale 1 give (50 + 40) / 2 = 45
		// FPS.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if(timeleft <= 0.0)
		{
			// display two fractional digits (f2 format)
			float fps = accum / frames;
			string format = string.Format("{0:F2} FPS",fps);
			
			label.text = format;
			
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}
	
	public void SetActive(bool active)
	{
		enable = active;
		
		// The label is hidden together with the flag because Update returns early while disabled
		// and would leave the last reading on screen.
		label.gameObject.SetActive(active);
	}
	
	private void OnUpdateOptions(CEvent c)
	{
		SetActive(PlayerPrefs.GetInt("FPS Meter", 1) == 1 ? true : false);
	}
}
