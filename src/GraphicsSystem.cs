/*
 * Maps a slider value in 0 to 1 onto a graphics level from 1 to 6 stored under "Graphics". For
 * example, Start turns a stored 6 into (6 − 1) × 0.2 = 1.0, and SaveGraphics turns 1.0 back into
 * floor(5 + 1) = 6.
 */
using UnityEngine;

public class GraphicsSystem : MonoBehaviour
{
	#region Variables
	public UISlider slider;
	public UILabel label;
	#endregion

	#region MonoBehaviour Functions
	void Start()
	{
		slider.value = (PlayerPrefs.GetInt("Graphics", 6) - 1) * .2f;
	}
	#endregion

	#region Public Functions
	public void SaveGraphics(float c)
	{
		int i = Mathf.FloorToInt(c * 5 + 1);

		label.text = i.ToString();

		PlayerPrefs.SetInt("Graphics", i);
		
		if(VersionManager.testVersion)
		{
			QualitySettings.SetQualityLevel(i);
		}
	}
	#endregion
}
