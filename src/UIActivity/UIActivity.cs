/*
 * Runs the activity window's gift, activity and notice tabs. The gift tab shows its panel at once.
 * The activity and notice tabs first post a request and show a loading board; the reply is
 * zlib-decompressed, parsed as JSON and passed to UDActMgr, whose RequestAct, OpenAct,
 * InitTaskState and RefreshTaskState run in that order. Only then is the panel of whichever tab is
 * still on shown. Any exception while handling the reply counts as a failure and is retried once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BestHTTP;

public class UIActivity : MonoBehaviour
{
    private Transform m_trans;
    private Toggle m_giftTgl;
    private Toggle m_actTgl;
    private Toggle m_noticeTgl;
    private GameObject m_giftGo;
    private GameObject m_actGo;
    private GameObject m_noticeGo;
    private Button m_closeButton;
    /// <summary>
    /// Failed replies since the tab was opened; OpenAct and OpenNotice reset it so each opening
    /// gets one retry.
    /// </summary>
    private int m_retry;
    private GameObject m_loadingGo;
    #region MonoBehaviour
    void Awake()
    {
        m_trans = transform;
        m_giftTgl = m_trans.Find("Root/Group/GiftToggle").GetComponent<Toggle>();
        m_actTgl = m_trans.Find("Root/Group/ActToggle").GetComponent<Toggle>();
        m_noticeTgl = m_trans.Find("Root/Group/NoticeToggle").GetComponent<Toggle>();
        m_giftGo = m_trans.Find("Root/GiftCenter").gameObject;
        m_actGo = m_trans.Find("Root/ActCenter").gameObject;
        m_noticeGo = m_trans.Find("Root/NoticeCenter").gameObject;
        m_closeButton = m_trans.Find("Root/CloseButton").GetComponent<Button>();
        m_closeButton.onClick.AddListener(() => { 
            gameObject.SetActive(false);
            AudioMusicManager.PlayEffectByID("UI_button");
        });

        m_loadingGo = Instantiate(Resources.Load("common/LoadingBoard")) as GameObject;
        m_loadingGo.SetActive(false);
    }

    void OnEnable()
    {
        // Listeners are added on every enable and all removed on disable, so they do not stack;
        // turning the gift toggle on afterwards fires OpenGift, making gifts the default tab.
        m_giftTgl.onValueChanged.AddListener(OpenGift);
        m_actTgl.onValueChanged.AddListener(OpenAct);
        m_noticeTgl.onValueChanged.AddListener(OpenNotice);
        m_giftTgl.isOn = true;
    }

    void OnDisable()
    {
        // Toggles go off while the handlers are still attached; the handlers ignore false, and the
        // next enable's isOn = true becomes a real change that fires OpenGift.
        m_giftTgl.isOn = false;
        m_actTgl.isOn = false;
        m_noticeTgl.isOn = false;
        m_giftTgl.onValueChanged.RemoveAllListeners();
        m_actTgl.onValueChanged.RemoveAllListeners();
        m_noticeTgl.onValueChanged.RemoveAllListeners();
    }
    #endregion

    void OpenGift(bool isOn)
    {
        if(isOn)
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            m_giftGo.SetActive(isOn);
            m_actGo.SetActive(false);
            m_noticeGo.SetActive(false);
        }
    }

    void OpenAct(bool isOn)
    {
        if (isOn)
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            // The act panel is not shown here; OnRequestFinish shows it once the reply has been
            // loaded.
            m_retry = 0;
            RequestHttp();
            m_giftGo.SetActive(false);
            m_noticeGo.SetActive(false);
        }
    }

    void OpenNotice(bool isOn)
    {
        if (isOn)
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            m_retry = 0;
            RequestHttp();
            m_giftGo.SetActive(false);
            m_actGo.SetActive(false);
        }
    }

    public void ShowNotice()
    {
        m_noticeTgl.isOn = true;
    }

    public void RequestHttp()
    {
        HTTPRequest req = HttpUtility.Instance.GetHttp();
        req.MethodType = HTTPMethods.Post;
        req.Callback = OnRequestFinish;
        req.Timeout = TimeSpan.FromSeconds(5);
        req.AddField("appid", "1");
        req.AddField("os", FunctionSwitch.PLATFORM);
        req.AddField("gameversion", FunctionSwitch.VERSION);
        req.AddField("chan_merchant", FunctionSwitch.CHANNEL);
        req.Send();
        m_loadingGo.SetActive(true);
    }

    private void OnRequestFinish(HTTPRequest originalRequest, HTTPResponse response)
    {
        SimpleJSON.JSONNode data = null;
        try
        { 
            // A null response or undecodable data throws here and is handled by the catch as a
            // failed attempt.
            data = SimpleJSON.JSONNode.Parse(Ionic.Zlib.ZlibStream.UncompressString(response.Data));
            UDActMgr.Instance.RequestAct(data);
            UDActMgr.Instance.OpenAct();
            UDActMgr.Instance.InitTaskState();
            UDActMgr.Instance.RefreshTaskState();
            // Toggles are read again at reply time because the user may have switched tabs while
            // waiting.
            if (m_actTgl.isOn)
            {
                m_actGo.SetActive(true);
            }
            if (m_noticeTgl.isOn)
            {
                m_noticeGo.SetActive(true);
            }
            if (m_loadingGo != null)
            {
                m_loadingGo.SetActive(false);
            }
            if(GlobalData.m_firstLogin)
            {
                GlobalData.m_firstLogin = false;
            }
        }
        catch
        {
            // The first failure makes m_retry 1, below 2, so the request is resent; a second
            // failure makes it 2 and stops. On first login with no waiting activities the activity
            // menu is then hidden without a message, otherwise a network dialog is shown.
            m_retry++;
            if (m_retry < 2)
            {
                RequestHttp();
            }
            else
            {
                m_loadingGo.SetActive(false);
                if(GlobalData.m_firstLogin && UDActMgr.Instance.m_waitActList.Count <= 0)
                {
                    GlobalData.m_firstLogin = false;
                    MainFunc.m_activityMenu.gameObject.SetActive(false);
                }
                else
                {
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "请 检 查 网 络");
                }
                   
            }
        }
    }
}
