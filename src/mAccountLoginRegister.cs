using UnityEngine;


public class mAccountLoginRegister : MonoBehaviour 
{
	// UIInput, where writes the nick.
	public UIInput nickInput;
	
	// Some label.
	public UILabel coinsLabel;
	public UILabel killsLabel;
	public UILabel idLabel;
	
	// Json export from unity.
	public JsonAccountExport jsonAccounts;

	private void Start()
	{
		// If player didn't have a nick, generate.
		if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("Nick"))
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("Nick", "Player " + Random.Range(0, 9999).ToString());
		}
		
		// If we will load account, we need to reset new visuals of account value.
		DispatcherSystem.AddEventListener("AccountPanel", delegate()
		{
			nickInput.value = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("Nick");
			
			coinsLabel.text = Localization.Get("Money") + ": " + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Coins", 0);
			
			killsLabel.text = Localization.Get("Kills") + ": " + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Kills", 0);
		});
	}
	
	// If player input nick, we check this nick, not so small or empty, or some player write and tried writes mirolia utils. Save nick.
	public void OnSubmit()
	{
		// Lowercasing here makes the substring check case-insensitive. The checks test the raw
		// input.
		string newNick = nickInput.value.ToLower();
		
		// Names shorter than 2 characters are replaced with a random nick.
		if (string.IsNullOrEmpty(nickInput.value) || nickInput.value.Length < 2)
		{
			nickInput.value = "Player " + Random.Range(0, 999);
		}
		
		// This name is reserved outside test builds.
		if (newNick.Contains("mirolia") && !VersionManager.testVersion)
		{
			nickInput.value = "Player " + Random.Range(0, 999);
		}
		
		nickInput.value = BadWordSystem.Replace(nickInput.value);
		
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("Nick", nickInput.value);
	}
}
