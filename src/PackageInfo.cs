/// <summary>
/// Plain data holder of five public fields; both time fields are longs.
/// </summary>
public class PackageInfo
{
    public long firstInstallTime;

    public long lastUpdateTime;

    public string packageName;

    public int versionCode;

    public string versionName;
}
