/*
 * Keeps game-wide settings in static members: fixed identifiers and switches, plus values read
 * from the BUILD_CONFIG and GAME_CONFIG tables when the class is first used.
 */
using UnityEngine;

public static class FunctionSwitch
{
    //平台
    public static string PLATFORM { get { return Application.platform.ToString(); } }

    public static string BUGLYID="YOUR_BUGLY_APP_ID"; //异常上报ID
    public static string AUDIOMGR = "AudioMgr";//声音管理器名称
    public static string DATAEYEID = "";//数据管理器名称(!这必须要放到后台)
	public static string TALKINGGAMEID = "";//数据管理器名称(!这必须要放到后台)

    /// <summary>
    /// Static initializers run in declaration order, so both readers must stay above VERSION,
    /// m_isGuide and SDK, which read from them when the class initializes.
    /// </summary>
    private static CSVReader BUILD_CONFIG = new CSVReader("BUILD_CONFIG");//打包设置表
    public static CSVReader GAME_CONFIG = new CSVReader("GAME_CONFIG");//游戏设定表
    public static string VERSION = FunctionSwitch.GAME_CONFIG.get(0, "gameversion");
    public static bool DATAREPORTCLOSE = false; //数据上报开关
    public static bool XLCWDATA = false;
    public static bool FALLBULLETSHELL = false;//弹壳开关
    public static bool m_isGuide = BUILD_CONFIG.getInt(0, "isGuide") > 0 ? true:false;//新手引导开关
    public static int SDK = BUILD_CONFIG.getInt(0, "sdk");//SDK 开关
    public static bool m_isDebug = UnityEngine.Debug.isDebugBuild;
    public static string CHANNEL = "999";//渠道
    public static string GAMEID = "1003";

    public static bool PHONE_EVENT = false;
    /// <summary>
    /// Read again on every access; a set GAME_SERVER_URL environment variable takes precedence over
    /// the fallback.
    /// </summary>
    public static string URL_Http { get { return System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://203.0.113.10:9300/api"; } }
}
