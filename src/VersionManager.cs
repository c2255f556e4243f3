/// <summary>
/// The build's version values, as the player settings give them.
/// </summary>
public static class VersionManager
{
	// A test build shows the test label and loads the test map list.
	public static bool testVersion = false;

	public static string bundleVersion = "1.0";

	// Compared with the served version number to offer an update.
	public static int bundleVersionCode = 1;

	public static string bundleIdentifier = "com.example.prophuntportable";
}
