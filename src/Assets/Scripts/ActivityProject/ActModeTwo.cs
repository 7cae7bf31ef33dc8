/*
 * Drives a second activity panel built the same way, with the gun id 1304 and the e_XingHang95
 * shop entry. Awake binds the child widgets and the two click handlers. Refresh fills the panel
 * from a UDAct and decides on one button. Claiming sends a POST whose reply is parsed as a time;
 * the award is granted only inside the activity's start–end range. Refresh has to run first, since
 * the click handlers depend on m_act and m_awards.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using BestHTTP;
using SimpleJSON;
using System.Collections.Generic;

public class ActModeTwo : UIActMode
{

    private UnityEngine.UI.Text m_timeText;     //活动开始结束时间

    private UnityEngine.UI.Text m_describeText; //活动描述

    private UnityEngine.UI.Text m_tipText;      //活动tips

    private UnityEngine.UI.Image m_picImage;    //图片资源

    private Button m_gotoButton;                //前往按钮

    private Button m_getButton;                 //领取按钮

    private Button m_gotButton;                 //已领取

    /// <summary>
    /// 当前活动
    /// </summary>
    private UDAct m_act;

    /// <summary>
    /// Filled in Refresh from the activity's reward table and handed to AddObjectManager on a
    /// successful claim; null if no list exists for the key.
    /// </summary>
    private List<GameDefine.ObjectInfo> m_awards;

    public ActModeTwo()
    {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // Set after base.Awake so this panel reports mode 2.
        m_modeID = 2;

        // Each Find relies on the exact child name; a renamed child makes GetComponent throw.
        m_timeText = m_trans.Find("TimeText").GetComponent<UnityEngine.UI.Text>();
        m_describeText = m_trans.Find("DescribeText").GetComponent<UnityEngine.UI.Text>();
        m_tipText = m_trans.Find("TipsText").GetComponent<UnityEngine.UI.Text>();
        m_picImage = m_trans.Find("PicImage").GetComponent<UnityEngine.UI.Image>();
        m_gotoButton = m_trans.Find("GotoButton").GetComponent<UnityEngine.UI.Button>();
        m_getButton = m_trans.Find("GetButton").GetComponent<UnityEngine.UI.Button>();
        m_gotButton = m_trans.Find("GotButton").GetComponent<UnityEngine.UI.Button>();

        m_gotoButton.onClick.AddListener(GotoShop);
        m_getButton.onClick.AddListener(GetAward);
    }

    //活动刷新
    public void Refresh(UDAct act)
    {
        m_act = act;
        // Start and end strings are converted with Convert.ToDateTime and printed as
        // year-month-day.
        m_timeText.text = System.String.Format("{0:yyyy-MM-dd} - {1:yyyy-MM-dd}", System.Convert.ToDateTime(act.m_beginTime), (System.Convert.ToDateTime(act.m_endTime)));
        m_tipText.text = act.m_tips;
        m_describeText.text = act.m_description;
        // An empty picture name keeps whatever sprite the image already had.
        if (!string.IsNullOrEmpty(act.m_pic)) m_picImage.sprite = IconManager.Instance.GetSpriteByImgName(act.m_pic);

        // Reset every button before choosing, so stale buttons from an earlier Refresh disappear.
        m_gotoButton.gameObject.SetActive(false);
        m_getButton.gameObject.SetActive(false);
        m_gotButton.gameObject.SetActive(false);

        // Keys run from 1 to m_rewardNum, so the last reward group is chosen; if m_rewardNum is 0
        // the lookup fails and m_awards becomes null.
        act.m_rewards.TryGetValue(m_act.m_rewardNum, out m_awards);

        // Without gun 1304 the Goto button wins over any task state.
        if (WeaponDataManager.instance.IsNoHaveGunById(1304))
        {
            m_gotoButton.gameObject.SetActive(true);
        }
        else
        {
            // Task 0 alone decides; k_uncomplete or an uninitialized 0 shows no button.
            if (act.m_mission.m_tasksStates[0] == (int)UDActMgr.State.k_canGet)
            {
                m_getButton.gameObject.SetActive(true);
            }
            else if (act.m_mission.m_tasksStates[0] == (int)UDActMgr.State.k_hadGot)
            {
                m_gotButton.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 跳转
    /// </summary>
    public void GotoShop()
    {
        MainFunc.GotoShopGood(GameDefine.EN_GoodType.GoodWeapen, BuyManager.EN_KindType.e_XingHang95);
        // Hides the activity menu so the shop is in view.
        MainFunc.m_activityMenu.gameObject.SetActive(false);
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void GetAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        // This code sets only the POST method and the callback; the rest of the request comes from
        // HttpUtility.
        HTTPRequest request = HttpUtility.Instance.GetHttp();
        request.MethodType = HTTPMethods.Post;
        request.Callback = CanGetAward;
        request.Send();
    }

    private void CanGetAward(HTTPRequest originalRequest, HTTPResponse response)
    {
        // Re-reads the task state on reply, so a claim already recorded is not granted twice; no
        // popup appears for a null response.
        if (response != null && m_act.m_mission.m_tasksStates[0] == (int)UDActMgr.State.k_canGet)
        {
            System.DateTime data = HttpUtility.StrToDateTime(response.DataAsText);
            System.DateTime beginDt = System.Convert.ToDateTime(m_act.m_beginTime);
            System.DateTime endDt = System.Convert.ToDateTime(m_act.m_endTime);

            // Inclusive comparison against the server time from the reply body.
            if (System.DateTime.Compare(data, beginDt) >= 0 && System.DateTime.Compare(data, endDt) <= 0)
            {
                AddObjectManager.Instance.AddObjectByObjectInfoList(m_awards);
                // Marked claimed before the redraw, so Refresh now shows the Got button.
                m_act.m_mission.m_tasksStates[0] = (int)UDActMgr.State.k_hadGot;
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "领 取 成 功");
                Refresh(m_act);
                // Saves first, then re-evaluates every open activity's task states.
                UDActMgr.Instance.SaveDate();
                UDActMgr.Instance.RefreshTaskState();
            }
            else
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "活 动 已 经 结 束");
            }
            // Fired whether the claim succeeded or the activity had ended.
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        }
    }
}
