/*
 * Shows one chapter row of a chapter-based activity and claims its reward. Refresh(act, index)
 * treats tasks 2*index and 2*index + 1 as the row's pair and fills titles and descriptions. It
 * shows the claim or claimed button only when both tasks share that state, and it fills reward
 * slots from m_rewards[index + 1]. Claiming posts a request; CanGetAward takes the reply text as
 * server time and grants rewards only inside the activity's begin–end window. It then marks both
 * tasks claimed, redraws, and has UDActMgr save and refresh task state, reusing m_act, m_index and
 * m_awards from the last Refresh.
 */
using System.Collections.Generic;
using System;
using BestHTTP;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class UIChapterItem : MonoBehaviour
{
    private Transform m_trans;
    private Text m_titletext;
    
    #region Task1
    private Text m_task_1_TitleText;
    private Text m_task_1_ContentText;
    #endregion

    #region Task2
    private Text m_task_2_TitleText;
    private Text m_task_2_ContentText;
    #endregion
    
    #region Reward_1
    private GameObject m_reward_1_Go;
    private Image m_reward_1_bg;
    private Image m_reward_1_IconImage;
    private Text m_reward_1_Text;
    #endregion

    #region Reward_2
    private GameObject m_reward_2_Go;
    private Image m_reward_2_bg;
    private Image m_reward_2_IconImage;
    private Text m_reward_2_Text;
    #endregion

    #region Weapon
    private GameObject m_weaponShowGo;
    private Image m_weaponIcon;
    private Text m_weaponName;
    #endregion

    private Button m_getButton;
    private Button m_gotButton;
    
    private UDAct m_act;
    /// <summary>
    /// Row position; for example, index 2 uses tasks 4 and 5 and reward key 3.
    /// </summary>
    private int m_index;
    /// <summary>
    /// Rewards found by the last Refresh and later granted by CanGetAward; TryGetValue leaves this
    /// null when the row has no reward key.
    /// </summary>
    private List<GameDefine.ObjectInfo> m_awards;

    void Awake()
    {
        m_trans = transform;
        m_titletext = m_trans.Find("TitleText").GetComponent<Text>();
        m_task_1_TitleText = m_trans.Find("TaskItem_1/TitleText").GetComponent<Text>();
        m_task_1_ContentText = m_trans.Find("TaskItem_1/ContentText").GetComponent<Text>();
        m_task_2_TitleText = m_trans.Find("TaskItem_2/TitleText").GetComponent<Text>();
        m_task_2_ContentText = m_trans.Find("TaskItem_2/ContentText").GetComponent<Text>();
        m_reward_1_Go = m_trans.Find("RewardItem_1").gameObject;
        m_reward_1_bg = m_trans.Find("RewardItem_1/Background").GetComponent<Image>();
        m_reward_1_IconImage = m_trans.Find("RewardItem_1/Icon").GetComponent<Image>();
        m_reward_1_Text = m_trans.Find("RewardItem_1/Text").GetComponent<Text>();
        m_reward_2_Go = m_trans.Find("RewardItem_2").gameObject;
        m_reward_2_bg = m_trans.Find("RewardItem_2/Background").GetComponent<Image>();
        m_reward_2_IconImage = m_trans.Find("RewardItem_2/Icon").GetComponent<Image>();
        m_reward_2_Text = m_trans.Find("RewardItem_2/Text").GetComponent<Text>();
        m_weaponShowGo = m_trans.Find("Weapon").gameObject;
        m_weaponIcon = m_trans.Find("Weapon/Icon").GetComponent<Image>();
        m_weaponName = m_trans.Find("Weapon/Name").GetComponent<Text>();
        m_getButton = m_trans.Find("GetButton").GetComponent<Button>();
        m_gotButton = m_trans.Find("GotButton").GetComponent<Button>();
        // Only the claim button gets a handler; the claimed button is only shown as a marker.
        m_getButton.onClick.AddListener(GetAward);
    }

    public void Refresh(UDAct act, int index)
    {
        m_act = act;
        m_index = index;
        m_titletext.text = string.Format("Chapter {0}", m_act.m_mission.m_tasks[index * 2].m_chapter);
        m_task_1_TitleText.text = string.Format("Mission {0}", m_act.m_mission.m_tasks[index * 2].m_chapterCount);
        m_task_2_TitleText.text = string.Format("Mission {0}", m_act.m_mission.m_tasks[index * 2 + 1].m_chapterCount);
        // Only the first task's state is checked: 0 there locks both descriptions of the row.
        if (act.m_mission.m_tasksStates[index * 2] == 0)
        {
            m_task_1_ContentText.text = "Please complete the previous chapters";
            m_task_2_ContentText.text = "Please complete the previous chapters";
        }
        else
        {
            m_task_1_ContentText.text = m_act.m_mission.m_tasks[index * 2].m_Desciption;
            m_task_2_ContentText.text = m_act.m_mission.m_tasks[index * 2 + 1].m_Desciption;
        }
        // Either button needs both tasks in its state; for example, one k_canGet and one k_hadGot
        // show neither.
        m_getButton.gameObject.SetActive(m_act.m_mission.m_tasksStates[index * 2] == (int)UDActMgr.State.k_canGet && m_act.m_mission.m_tasksStates[index * 2 + 1] == (int)UDActMgr.State.k_canGet);
        m_gotButton.gameObject.SetActive(m_act.m_mission.m_tasksStates[index * 2] == (int)UDActMgr.State.k_hadGot && m_act.m_mission.m_tasksStates[index * 2 + 1] == (int)UDActMgr.State.k_hadGot);
        
        // If the current chapter was reached today by the device clock and this row is that
        // chapter, other than chapter 1, all three texts become an opens-at-midnight notice,
        // overriding the lines above.
        if(act.m_mission.m_chapterTime.Date == DateTime.Now.Date && m_act.m_mission.m_chapterIndex == m_act.m_mission.m_tasks[index * 2].m_chapter && m_act.m_mission.m_chapterIndex != 1)
        {
            m_titletext.text = string.Format("Chapter {0} will open at zero", m_act.m_mission.m_tasks[index * 2].m_chapter);
            m_task_1_ContentText.text = string.Format("Chapter {0} will open at zero", m_act.m_mission.m_tasks[index * 2].m_chapter);
            m_task_2_ContentText.text = string.Format("Chapter {0} will open at zero", m_act.m_mission.m_tasks[index * 2].m_chapter);
        }
        m_reward_1_Go.SetActive(false);
        m_reward_2_Go.SetActive(false);
        m_weaponShowGo.SetActive(false);
        if (m_act.m_rewards.TryGetValue(index + 1, out m_awards))
        {
            for (int i = 0;i < m_awards.Count;i++)
            {
                // Non-weapon rewards go by list position: position 0 fills slot 1, position 1
                // fills slot 2, and later ones are not shown. For example, [weapon, gold] hides
                // slot 1, puts gold in slot 2 and shows the weapon panel. With several weapons,
                // the last one wins.
                if (m_awards[i].objectType != GameDefine.EN_ObjectType.ObjectWeapen)
                {
                    if(i == 0)
                    {
                        m_reward_1_IconImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId(m_awards[i].objectId);
                        m_reward_1_bg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(m_awards[i].objectType, m_awards[i].objectId);
                        m_reward_1_Text.text = "X" + m_awards[i].objectNum;
                        m_reward_1_Go.SetActive(true);
                    }
                    else if(i == 1)
                    {
                        m_reward_2_IconImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId(m_awards[i].objectId);
                        m_reward_2_bg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(m_awards[i].objectType, m_awards[i].objectId);
                        m_reward_2_Text.text = "X" + m_awards[i].objectNum;
                        m_reward_2_Go.SetActive(true);
                    }
                    
                }
                else
                {
                    m_weaponShowGo.SetActive(true);
                    // The weapon icon and name both come from the weapon config, looked up by the
                    // reward's objectId.
                    m_weaponIcon.sprite = IconManager.Instance.GetSpriteByImgName(wpnConfig.Instance().getById(m_awards[i].objectId.ToString(), "wpn_config"));
                    m_weaponName.text = wpnConfig.Instance().getById(m_awards[i].objectId.ToString(), "wpn_name");
                }
            }
        }
        
    }

    public void GetAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        // The request carries no fields; its reply is used only as the server's current time.
        HTTPRequest req = HttpUtility.Instance.GetHttp();
        req.MethodType = HTTPMethods.Post;
        req.Callback = CanGetAward;
        req.Send();
    }
    
    private void CanGetAward(HTTPRequest originalRequest, HTTPResponse response)
    {
        // States are checked again at reply time, so a reply arriving after a claim has set both
        // to k_hadGot grants nothing.
        if (m_act.m_mission.m_tasksStates[m_index * 2] != (int)UDActMgr.State.k_canGet || m_act.m_mission.m_tasksStates[m_index * 2 + 1] != (int)UDActMgr.State.k_canGet) return;
        // A null response shows nothing and sends no event.
        if(response != null)
        {
            DateTime timeNow = HttpUtility.StrToDateTime(response.DataAsText);
            DateTime beginTime = Convert.ToDateTime(m_act.m_beginTime);
            DateTime endTime = Convert.ToDateTime(m_act.m_endTime);
            // Both bounds are inclusive: a server time equal to the parsed m_beginTime or
            // m_endTime still counts as inside.
            if(DateTime.Compare(timeNow, beginTime) >= 0 && DateTime.Compare(timeNow, endTime) <= 0)
            {
                AddObjectManager.Instance.AddObjectByObjectInfoList(m_awards);
                m_act.m_mission.m_tasksStates[m_index * 2] = (int)UDActMgr.State.k_hadGot;
                m_act.m_mission.m_tasksStates[m_index * 2 + 1] = (int)UDActMgr.State.k_hadGot;
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "领 取 成 功");
                // The row is redrawn with its claimed button, then UDActMgr saves and refreshes
                // task state.
                Refresh(m_act, m_index);
            
                UDActMgr.Instance.SaveDate();
                UDActMgr.Instance.RefreshTaskState();
            }
            else
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "活 动 已 经 结 束");
            }
            // Sent whether or not the reward was granted; UIActItem entries listen for it and
            // redraw their badges.
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        }
    }
}
