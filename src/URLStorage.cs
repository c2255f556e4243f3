/*
 * Holds the remote endpoints the game reads: update notes in two languages, regular and test map
 * lists in JSON, a version file, three account scripts, an ad info file and a store page link. The
 * fields are static and not readonly, so any code may reassign them.
 */
using UnityEngine;

public class URLStorage : MonoBehaviour {
	
	public static string updateRus = "https://files.example/PropHunt/UpdatesRus.txt";
	public static string updateEng = "https://files.example/PropHunt/UpdatesEng.txt";
	public static string jsonMaps = "https://files.example/PropHunt/JsonMaps.json";
	public static string jsonMapsTest = "https://files.example/PropHunt/JsonMapsTest.json";
	public static string version = "https://drive.example/host/Version.txt";
	public static string loginRegister = "https://accounts.example/Prop%20Hunt%20Portable/Accounts%20System/LoginRegister.php";
	public static string securityDBsettings = "https://accounts.example/Prop%20Hunt%20Portable/Accounts%20System/SecurityDBsettings.php";
	public static string setGetVariable = "https://accounts.example/Prop%20Hunt%20Portable/Accounts%20System/SetGetVariable.php";
	public static string googlePlay = "market://details?id=com.example.prophuntportable";
	public static string adsInfo = "https://files.example/PropHunt/AdsSystem.txt";
}
