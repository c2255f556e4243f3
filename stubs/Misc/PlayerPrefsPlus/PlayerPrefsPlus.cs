// Stand-in for PlayerPrefsPlus: a Vector3 kept as three PlayerPrefs floats (key_x, key_y, key_z).
using UnityEngine;

public static class PlayerPrefsPlus
{
	public static void SetVector3(string key, Vector3 value)
	{
		PlayerPrefs.SetFloat(key + "_x", value.x);
		PlayerPrefs.SetFloat(key + "_y", value.y);
		PlayerPrefs.SetFloat(key + "_z", value.z);
	}

	public static Vector3 GetVector3(string key)
	{
		return GetVector3(key, Vector3.zero);
	}

	public static Vector3 GetVector3(string key, Vector3 defaultValue)
	{
		return new Vector3(PlayerPrefs.GetFloat(key + "_x", defaultValue.x), PlayerPrefs.GetFloat(key + "_y", defaultValue.y), PlayerPrefs.GetFloat(key + "_z", defaultValue.z));
	}
}
