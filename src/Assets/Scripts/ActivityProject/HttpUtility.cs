/*
 * Lazily creates one shared helper that builds a new request to FunctionSwitch.URL_Http on each
 * call, and turns a Unix-seconds string into local time; long.Parse throws on non-numeric text.
 */
using System;
using BestHTTP;

//游戏服务器请求
public class HttpUtility
{
    private static HttpUtility m_instance = null;

    public static HttpUtility Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new HttpUtility();
            }
            return m_instance;
        }
    }

    //活动服务器请求
    public HTTPRequest GetHttp()
    {
        return new HTTPRequest(new Uri(FunctionSwitch.URL_Http));
    }

    //服务器时间(秒)转为本地时间
    public static DateTime StrToDateTime(string str)
    {
        return DateTimeOffset.FromUnixTimeSeconds(long.Parse(str.Trim())).LocalDateTime;
    }
}
