/*
 * Lazily created singleton that holds the event ("march") state. RequestMarchInfo passes a fixed
 * JSON string straight to OnResponseMarchInfo, which sets the unlock flag. Only when the event is
 * unlocked does it also set the rule text, award text and in-process flag. HttpRequest posts
 * caller fields plus platform fields through BestHTTP. HttpResponse inflates the zlib-compressed
 * body, parses it as JSON and hands the node to the callback stored by the most recent
 * HttpRequest.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;
using BestHTTP;
using Ionic.Zlib;
public class MarchManager
{
    #region 全局变量
    private static MarchManager m_instance;
    private Action<JSONNode> m_action;
    public bool m_isMarchunlock = false;
    public bool m_isMarchPrecess;
    public List<RankData> m_ranksData;
    public List<GameDefine.ObjectInfo> m_awardsData;
    private static readonly System.Object lockHelper = new System.Object();
    public string m_marchRule = string.Empty;
    public string m_marchAward = string.Empty;

    #endregion
    #region 构造方法
    public static MarchManager Instance
    {
        get
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads from both constructing one.
            if (m_instance == null)
            {
                lock (lockHelper)
                {
                    if (m_instance == null)
                        m_instance = new MarchManager();
                }
            }
            return m_instance;
        }
    }
    #endregion

    #region request&&response
    public void RequestMarchInfo()
    {
        // The inline reply has marchlock "close", so m_isMarchunlock becomes false and the rule,
        // award and state fields keep their previous values.
        OnResponseMarchInfo(JSON.Parse("{\"status\":\"0\",\"marchlock\":\"close\",\"marchstate\":\"process\",\"marchaward\":\"Event reward\",\"ruledesc\":\"Rule description\"}"));
    }
    void OnResponseMarchInfo(JSONNode node)
    {
        if (node != null && node["status"] != null && node["status"].AsInt == 0)
        {
            string res = node["marchlock"].Value;
            // Any value other than "open" counts as locked.
            m_isMarchunlock = res == "open" ? true : false;
            if (m_isMarchunlock)
            {
                m_marchRule = node["ruledesc"].Value;
                m_marchAward = node["marchaward"].Value;
                m_isMarchPrecess = node["marchstate"].Value == "process" ? true : false;
            }
        }
    }

    public void RequestCommitScore()
    {
    }

    void OnResponseCommitScore(JSONNode node)
    {
        if (node != null && node["status"] != null && node["status"].AsInt == 0)
        {

        }
    }

    public void RequestCommitCellNum()
    {
    }
    
    void OnResponseCommitCellNum(JSONNode node)
    {
        if (node != null && node["status"] != null && node["status"].AsInt == 0)
        {
            Debug.Log("commit success");
        }
    }


    public void HttpRequest(string methorUrl, int outtime, Action<JSONNode> action, params KeyValuePair<string, object>[] parameters)
    {
        // Only one callback is held. A request started before an earlier one answers replaces it,
        // so both responses reach the newer action.
        m_action = action;
        HTTPRequest request = new HTTPRequest(new Uri(methorUrl));
        request.MethodType = HTTPMethods.Post;
        request.Callback = HttpResponse;
        // outtime is in seconds.
        request.Timeout = TimeSpan.FromSeconds(outtime);
        foreach (var v in parameters)
        {
            // Each caller parameter is sent as a form field using its value's string form.
            string val = v.Value.ToString();
            if (val != null)
                request.AddField(v.Key.ToString(), val);
        }

        //平台属性添加
        request.AddField("appid", "1");
        request.AddField("os", FunctionSwitch.PLATFORM);
        request.AddField("gameversion", FunctionSwitch.VERSION);
        request.AddField("chan_merchant", FunctionSwitch.CHANNEL);
        request.Send();
    }





    private void HttpResponse(HTTPRequest originalRequest, HTTPResponse response)
    {
        JSONNode node = null;
        try
        {
            // Decompression, parsing and the callback share one try block. An exception from any
            // of them shows the network-check dialog, and the node is not delivered.
            node = SimpleJSON.JSONNode.Parse(ZlibStream.UncompressString(response.Data));
            m_action(node);

        }
        catch
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "请检查网络");
        }
    }
    #endregion
}
