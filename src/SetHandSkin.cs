/*
 * Picks the hand material from the stored SelectSkin value. Values up to 4 map directly, 5 and 12
 * use material 4, 6 and 7 use 2, and 10 and 11 use 3. Any other value keeps the current material.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SetHandSkin : MonoBehaviour
{
	public Material[] skins;
	public Renderer model;

	void Start ()
	{
		if (ObscuredPrefs.GetInt ("SelectSkin", 0) <= 4) {
			model.material = skins [ObscuredPrefs.GetInt ("SelectSkin", 0)];
		}
		else if (ObscuredPrefs.GetInt ("SelectSkin", 0) == 5 || ObscuredPrefs.GetInt ("SelectSkin", 0) == 12) {
			model.material = skins [4];
		}
		else if (ObscuredPrefs.GetInt ("SelectSkin", 0) == 6 || ObscuredPrefs.GetInt ("SelectSkin", 0) == 7) {
			model.material = skins [2];
		}
		else if (ObscuredPrefs.GetInt ("SelectSkin", 0) == 10 || ObscuredPrefs.GetInt ("SelectSkin", 0) == 11) {
			model.material = skins [3];
		}
	}
}
