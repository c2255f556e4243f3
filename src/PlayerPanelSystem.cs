/*
 * Keeps the player's nickname in ObscuredPrefs under the key "Nick". Start stores a random name if
 * none exists and shows the saved name in the input. Submitting writes the input value back.
 */
using UnityEngine;

public class PlayerPanelSystem : MonoBehaviour
{
	// Метка рандом ника.
	public UILabel InputNickNameLabel;
	
	// UI инпут.
	public UIInput InputNickName;
	
	private void Start()
	{
		if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("Nick"))
		{
			// Random.Range with int arguments excludes the upper bound, so names run from "Player
			// 0" to "Player 998".
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("Nick", "Player " + Random.Range(0, 999));
		}
		
		InputNickName.value = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("Nick");
	}
	
	public void OnSubmitNickName()
	{
		// На случай, если пользователь оставит пустым ника.
		if (string.IsNullOrEmpty(InputNickName.value))
		{
			InputNickName.value = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("Nick");
		}
		
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("Nick", InputNickName.value);
	}
}
