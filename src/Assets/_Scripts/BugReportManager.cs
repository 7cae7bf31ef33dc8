//异常上报SDK接口（Bugly），此处无SDK
public class BugReportManager
{
    public static readonly BugReportManager instance = new BugReportManager();

    /// <summary>
    /// Only logs the Bugly ID from FunctionSwitch; nothing is initialized here.
    /// </summary>
    public void BuglyInit()
    {
        LogSystem.Logger.Log("Bugly init " + FunctionSwitch.BUGLYID);
    }
}
