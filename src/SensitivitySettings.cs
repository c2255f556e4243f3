/*
 * Restores two sensitivity sliders from their saved values. On each change it saves the raw slider
 * value and an integer level for the X or Y axis.
 */
using UnityEngine;

public class SensitivitySettings : MonoBehaviour
{
	public UILabel labelX;
	public UILabel labelY;
	
	public UISlider sliderX;
	public UISlider sliderY;
	
	// Use this for initialization
	void Start()
	{
		sliderX.value = PlayerPrefs.GetFloat("SensitivityXSlider", sliderX.value);
		sliderY.value = PlayerPrefs.GetFloat("SensitivityYSlider", sliderY.value);
	}
	
	public void X(float x)
	{
		float xLocal = x;
		
		// Turns the slider value into a level. For example, 0 gives 1, 0.5 gives floor(5.50) = 5,
		// and 1 gives floor(10.009) = 10.
		x = x / 0.111f + 1;
		
		int xInt = Mathf.FloorToInt(x);
		
		PlayerPrefs.SetFloat("SensitivityXSlider", xLocal);
		PlayerPrefs.SetInt("Mouse X", xInt);
		
		labelX.text = "X: " + xInt;
	}
	public void Y(float y)
	{
		float yLocal = y;

		y = y / 0.111f + 1;

		int yInt = Mathf.FloorToInt(y);

		PlayerPrefs.SetFloat("SensitivityYSlider", yLocal);
		PlayerPrefs.SetInt("Mouse Y", yInt);

		labelY.text = "Y: " + yInt;
	}
}
