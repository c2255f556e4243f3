/// <summary>
/// Plain data holder of four public fields, with no behavior or validation.
/// </summary>
public class DeviceInfo
{
    public string CODENAME;

    public string INCREMENTAL;

    public string RELEASE;

    public int SDK;
}
