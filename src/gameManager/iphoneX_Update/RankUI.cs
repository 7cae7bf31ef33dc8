/*
 * Drives the endless-mode ranking screen: a leaderboard of fake opponents plus the player, a
 * shared popup for rank rewards, a grid of power-stage rewards with a one-shot claim panel, and
 * buttons that start an endless run. Awake caches children and builds every row once. OnEnable
 * refreshes the view and attaches button listeners, and OnDisable removes them. Rows and stage
 * items call back into ShowPopAward and ShowPowerAward through their m_parentUI link. Claiming
 * grants items through AddObjectManager, updates RankManager and broadcasts PLAYERDATACHANGE.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;
/// <summary>
/// 排行榜界面功能
/// </summary>
public class RankUI : MonoBehaviour
{
    private Transform m_trans;

    private Text m_highestScoreText;
    private Text m_playerNickNameText;//玩家昵称文字
    private Button m_randomNameButton;//随机昵称按钮
    private VerticalLayoutGroup m_verticalGrid;
    private RankItem m_rankItem;//排行榜条目预设

    /// <summary>
    /// Matches m_rankDataList in count: one row per enemy plus one for the player, all built once
    /// in CreateRankItem.
    /// </summary>
    private List<RankItem> m_rankList;//排行榜中所有的条目
    /// <summary>
    /// Holds the RankData objects taken from RankManager; UpdateUI re-sorts it on each refresh, and
    /// the rows are rewritten by index rather than moved.
    /// </summary>
    private List<RankData> m_rankDataList;//排行榜中的所有数据（无序）

    private GameObject m_popAward;
    private HorizontalLayoutGroup m_popAwardGrid;//领取奖励条目存放容器
    private AwardItem m_awardItem;//奖励条目
    private Button m_awardCloseButton;//关闭按钮
    private Button m_awardGetButton;//领取按钮
    private Text m_titleText;

    /// <summary>
    /// Set by ShowPopAward and read by GetPopAward, so a claim pays out whatever the popup last
    /// displayed.
    /// </summary>
    private GameDefine.ObjectInfo[] m_curPopAwards;//当前弹出的奖励

    private GameObject m_weaponShowGo;

    private Image m_weaponIcon;
    private Text m_weaponName;

    /// <summary>
    /// Kept in the same order as RankManager.PowerStages, so index i addresses the same stage in
    /// both.
    /// </summary>
    private List<PowerStageItem> powerStageList;//所有奖励领取条目
    private PowerStageItem m_powerStageItem;

    private GameObject m_powerStage;
    private GridLayoutGroup m_powerStageGrid;
    private Button m_powerStageButton;
    private Button m_closePowerStageButton;

    private GameObject m_getPowerAwardGo;
    private GameDefine.ObjectInfo[] m_curPowerAwards;

    private HorizontalLayoutGroup m_powerAwardGrid;
    private AwardItem m_powerAwardItem;
    private Button m_closePowerAward;

    private Button m_battleButton;
    private Button m_continuButton;
    private Button m_firstBattleButton;
    
    /// <summary>
    /// Stored because every row shares the popup; GetPopAward passes it to
    /// RankManager.GetRankAward.
    /// </summary>
    private int m_uiRank;//UI上的第几名

    void Awake()
    {
        m_trans = transform;

        //右侧信息界面
        m_highestScoreText = m_trans.Find("root/highestScore/scoreText").GetComponent<Text>();
        m_playerNickNameText = m_trans.Find("root/name/nameText").GetComponent<Text>();
        m_randomNameButton = m_trans.Find("root/name/randomButton").GetComponent<Button>();
        m_verticalGrid = m_trans.Find("root/notice/grid").GetComponent<VerticalLayoutGroup>();

        m_rankItem = m_verticalGrid.transform.Find("rankItem").GetComponent<RankItem>();
        // The template row stays hidden inside the grid and is only cloned.
        m_rankItem.gameObject.SetActive(false);
        //------------------------------------------------------------------------------------//
        
        //领取奖励界面
        m_popAward = m_trans.Find("root/popAward").gameObject;//领取奖励界面

        m_popAwardGrid = m_popAward.transform.Find("AwardPanel").GetComponent<HorizontalLayoutGroup>();//奖励条目存放容器
        m_awardItem = m_popAward.transform.Find("awardItem").GetComponent<AwardItem>();//奖励条目
        // The award template sits outside AwardPanel, so GetComponentsInChildren on the panel
        // never counts it among the reusable items.
        m_awardItem.gameObject.SetActive(false);

        m_awardCloseButton = m_popAward.transform.Find("closeButton").GetComponent<Button>();//关闭按钮
        m_titleText = m_popAward.transform.Find("Title").GetComponent<Text>();

        m_awardGetButton = m_popAward.transform.Find("getButton").GetComponent<Button>();//领取按钮

        //武器展示模块
        m_weaponShowGo = m_trans.Find("root/popAward/Weapon").gameObject;
        m_weaponIcon = m_trans.Find("root/popAward/Weapon/Icon").GetComponent<Image>();
        m_weaponName = m_trans.Find("root/popAward/Weapon/Name").GetComponent<Text>();

        m_popAward.SetActive(false);
        //----------------------------------------------------------------------------------------//

        //成就奖励界面
        m_powerStage = m_trans.Find("root/powerStage").gameObject;//奖励领取界面

        m_powerStageGrid = m_trans.Find("root/powerStage/scrollrect/grid").GetComponent<GridLayoutGroup>();//奖励条目存放容器
        m_powerStageItem = m_trans.Find("root/powerStage/scrollrect/grid/powerStageItem").GetComponent<PowerStageItem>();//奖励条目

        m_powerStageButton = m_trans.Find("root/powerStageButton").GetComponent<Button>();//打开奖励领取按钮
        m_closePowerStageButton = m_trans.Find("root/powerStage/closeButton").GetComponent<Button>();//关闭奖励领取按钮

        m_battleButton = m_trans.Find("root/notice/battleButton").GetComponent<Button>();//开始游戏按钮
        m_continuButton = m_trans.Find("root/notice/continueButton").GetComponent<Button>();//继续游戏按钮
        m_firstBattleButton = m_trans.Find("root/notice/firstBattleButton").GetComponent<Button>();//第一次游戏按钮

        //单次奖励领取界面
        m_getPowerAwardGo = m_trans.Find("root/getPowerAward").gameObject;
        m_powerAwardGrid = m_trans.Find("root/getPowerAward/AwardPanel").GetComponent<HorizontalLayoutGroup>();
        m_closePowerAward = m_trans.Find("root/getPowerAward/closeButton").GetComponent<Button>();
        m_powerAwardItem = m_trans.Find("root/getPowerAward/awardItem").GetComponent<AwardItem>();
        m_powerAwardItem.gameObject.SetActive(false);
        m_getPowerAwardGo.SetActive(false);
        //--------------------------------------------------------------------------------------//
       
        CreateRankItem();

        CreatePowerStageItem();
    }

    void OnEnable()
    {
        // A maximum endless level of 0 counts as never having played, so only the first-battle
        // button shows; otherwise both continue and restart show.
        if (SaveManager.Instance.GetMaxInfinite() == 0)
        {
            m_firstBattleButton.gameObject.SetActive(true);
            m_continuButton.gameObject.SetActive(false);
            m_battleButton.gameObject.SetActive(false);
        }
        else
        {
            m_firstBattleButton.gameObject.SetActive(false);
            m_continuButton.gameObject.SetActive(true);
            m_battleButton.gameObject.SetActive(true);
        }

        UpdateUI();

        // Listeners are added on every enable and cleared in OnDisable, so they do not pile up
        // across enable cycles.
        m_randomNameButton.onClick.AddListener(RandomName);

        m_awardCloseButton.onClick.AddListener(ClosePopAward);
        m_awardGetButton.onClick.AddListener(GetPopAward);

        m_powerStageButton.onClick.AddListener(ShowPowerStage);
        m_closePowerStageButton.onClick.AddListener(ClosePowerStage);

        m_battleButton.onClick.AddListener(GotoBattle);
        m_continuButton.onClick.AddListener(ContinuBattle);
        m_firstBattleButton.onClick.AddListener(GotoBattle);

        // The close button of the single-award panel is also its claim action: closing the panel
        // grants the rewards.
        m_closePowerAward.onClick.AddListener(GetPowerAward);

        //注册，手机返回键。
        vp_TargetEvent.Register(m_trans, EventName.MAINMENUBACK, OnBackMain);
    }
    void OnDisable()
    {
        m_randomNameButton.onClick.RemoveAllListeners();
        m_awardCloseButton.onClick.RemoveAllListeners();
        m_awardGetButton.onClick.RemoveAllListeners();
        m_powerStageButton.onClick.RemoveAllListeners();
        m_closePowerStageButton.onClick.RemoveAllListeners();
        m_battleButton.onClick.RemoveAllListeners();
        m_continuButton.onClick.RemoveAllListeners();
        m_firstBattleButton.onClick.RemoveAllListeners();
        m_closePowerAward.onClick.RemoveAllListeners();

        vp_TargetEvent.Unregister(m_trans, EventName.MAINMENUBACK, OnBackMain);
    }

    void OnBackMain()
    {
        MainFunc.back();
    }

    /// <summary>
    /// 随机玩家昵称按钮点击事件回调
    /// </summary>
    void RandomName()
    {


        AudioMusicManager.PlayEffectByID("UI_button");
        RankManager.Instance.RandomPlayerName();
        UpdateUI();
    }

    void UpdateUI()
    {

        m_highestScoreText.text = string.Format("{0}", RankManager.Instance.PlayerRankData.m_recodeScore);
        m_playerNickNameText.text = RankManager.Instance.PlayerRankData.m_nikeName;

        // Sorts by weekly score, highest first. List.Sort is not stable, so rows with equal scores
        // can swap between refreshes.
        m_rankDataList.Sort((RankData left, RankData right) =>
        {
            if (left.m_weekScore < right.m_weekScore) return 1;
            else if (left.m_weekScore > right.m_weekScore) return -1;
            else return 0;
        });
        int count=m_rankDataList.Count;
        for (int i = 0; i < count; i++)
        {
            // Compares references: it finds the player's own RankData object, not just an equal
            // score.
            if (m_rankDataList[i] == RankManager.Instance.PlayerRankData)
            {
                // When the player's stored rank fits inside the list, the reward tier is the
                // 1-based position on screen; otherwise it comes from GetCsvID on the weekly
                // score. With 11 entries, a stored rank up to 10 uses position i + 1.
                if (m_rankDataList[i].m_rank <= (count - 1))//排名在真实排名内
                {
                    RankManager.Instance.RefreshRankAward(i+1);
                }else//排名脱离真实排名
                {
                    int state= RankManager.Instance.GetCsvID(m_rankDataList[i].m_weekScore);
                    RankManager.Instance.RefreshRankAward(state);
                }
            }
            // The displayed rank is the position after sorting, so the top row always shows 1.
            m_rankList[i].UpdateUI(m_rankDataList[i], i + 1);
        }
        
    }
    /// <summary>
    /// 创建排行榜条目
    /// </summary>
    void CreateRankItem()
    {
        m_rankList = new List<RankItem>();
        m_rankDataList = new List<RankData>();

        //创建虚假玩家的条目
        GameObject go = null;
        // Makes one row per EnemyRankDatas entry, numbered from 1 in source order until UpdateUI
        // re-sorts them.
        for (int i = 0; i < RankManager.Instance.EnemyRankDatas.Length; i++)
        {
            go = GameObject.Instantiate(m_rankItem.gameObject);
            go.SetActive(true);
            RankItem tItem = go.GetComponent<RankItem>();

            go.transform.SetParent(m_verticalGrid.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;

            tItem.UpdateUI(RankManager.Instance.EnemyRankDatas[i], i + 1);
            tItem.m_parentUI = this;
            m_rankList.Add(tItem);
            m_rankDataList.Add(RankManager.Instance.EnemyRankDatas[i]);
        }
        //创建玩家的条目
        go = GameObject.Instantiate(m_rankItem.gameObject);
        RankItem item = go.GetComponent<RankItem>();
        go.SetActive(true);

        go.transform.SetParent(m_verticalGrid.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;

        // The player row starts last, at EnemyRankDatas.Length + 1.
        item.UpdateUI(RankManager.Instance.PlayerRankData, RankManager.Instance.EnemyRankDatas.Length + 1);
        item.m_parentUI = this;
        m_rankList.Add(item);
        m_rankDataList.Add(RankManager.Instance.PlayerRankData);
    }

    /// <summary>
    /// 打开弹窗,显示领取奖励界面
    /// </summary>
    /// <param name="rewardID">奖励ID</param>
    public void ShowPopAward(int rewardID, EN_AWARDSTATE state,RankData data,int uiRank,string rankText)
    {
        m_popAward.gameObject.SetActive(true);
        // Includes inactive items, so entries hidden by an earlier, longer reward list get reused.
        List<AwardItem> itemList = m_popAwardGrid.transform.GetComponentsInChildren<AwardItem>(true).ToList();
        int itemCount = itemList.Count;

        m_uiRank = uiRank;//当前奖励领取ui排名，因为奖励领取界面是共用的。
        m_curPopAwards = RankManager.Instance.GetReward(rewardID);
        m_titleText.text = string.Format("第 {0} 名 奖 励", rankText);
        // Grows or trims the list to one item per award. With 5 existing items and 3 awards, the
        // loop hides and drops indices 4 and 3, which stay in the hierarchy for later reuse.
        if (m_curPopAwards.Length > itemCount)
        {
            GameObject go = null;
            for (int i = m_curPopAwards.Length - itemCount; i > 0; i--)
            {
                go = GameObject.Instantiate(m_awardItem.gameObject);
                go.SetActive(true);
                go.transform.SetParent(m_popAwardGrid.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                AwardItem tAward = go.GetComponent<AwardItem>();
                itemList.Add(tAward);
            }
        }else
        {
            for (int i = itemCount - 1; i > (m_curPopAwards.Length - 1); i--)
            {
                itemList[i].gameObject.SetActive(false);
                itemList.RemoveAt(i);
            }
        }

        // Weapon awards skip the grid and fill the separate weapon panel instead; if there are
        // several weapons, the last one's name and icon remain.
        m_weaponShowGo.SetActive(false);
        for (int i = 0; i < itemList.Count; i++)
        {

            if (m_curPopAwards[i].objectType!=GameDefine.EN_ObjectType.ObjectWeapen)
            {
                itemList[i].gameObject.SetActive(true);
                itemList[i].UpdateUI(m_curPopAwards[i]);
            }
            else
            {

                itemList[i].gameObject.SetActive(false);
                m_weaponShowGo.SetActive(true);
                // The name and the icon sprite name both come from wpnConfig, keyed by the object
                // id as text.
                m_weaponName.text = wpnConfig.Instance().getById(m_curPopAwards[i].objectId.ToString(),"wpn_name");
                m_weaponIcon.sprite = IconManager.Instance.GetSpriteByImgName(wpnConfig.Instance().getById( m_curPopAwards[i].objectId.ToString(), "wpn_config"));
            }
        }
        
        // Close shows only for e_UnComplete and Get only for e_Complete; any other state shows
        // neither button.
        m_awardCloseButton.gameObject.SetActive(state == EN_AWARDSTATE.e_UnComplete);
        m_awardGetButton.gameObject.SetActive(state == EN_AWARDSTATE.e_Complete);
        
    }
    /// <summary>
    /// 领取弹出奖励
    /// </summary>
    void GetPopAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        // Grants every item first, then tells RankManager which rank was claimed, then refreshes
        // the list and broadcasts so other views reload player data.
        for (int i = 0; i < m_curPopAwards.Length; i++)
        {
            AddObjectManager.Instance.AddObjectByObjectInfo(m_curPopAwards[i]);
        }
        RankManager.Instance.GetRankAward(m_uiRank);
        
        UpdateUI();

        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        m_popAward.SetActive(false);
    }

    /// <summary>
    /// 关闭奖励预览
    /// </summary>
    void ClosePopAward()

    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_popAward.SetActive(false);
    }

    //战力奖励相关

    private void CreatePowerStageItem()
    {
        powerStageList = new List<PowerStageItem>();
        m_powerStageItem.gameObject.SetActive(false);
        // Makes one item per PowerStages entry; each gets its index and its reward list from
        // GetReward with that stage's m_rewardID.
        int tCount = RankManager.Instance.PowerStages.Length;

        GameObject go = null;
        for (int i = 0; i < tCount; i++)
        {
            go = GameObject.Instantiate(m_powerStageItem.gameObject);
            go.SetActive(true);
            PowerStageItem tPowerStageItem = go.GetComponent<PowerStageItem>();
            go.transform.SetParent(m_powerStageGrid.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            tPowerStageItem.m_parentUI = this;
            powerStageList.Add(tPowerStageItem);

            GameDefine.ObjectInfo[] infos = RankManager.Instance.GetReward(RankManager.Instance.PowerStages[i].m_rewardID);
            tPowerStageItem.UpdateUI(infos, i);
        }

        // The panel starts hidden; item states are filled in only when it opens.
        m_powerStage.SetActive(false);
    }

    private void ShowPowerStage()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_powerStage.SetActive(true);
        // Resets the scroll content to a fixed offset each time the panel opens.
        m_powerStageGrid.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -700.0f);
        int tCount = powerStageList.Count;
        for (int i = 0; i < tCount; i++)
        {
            // m_state is cast straight to EN_AWARDSTATE, so its stored numbers must match that
            // enum.
            powerStageList[i].UpdateState((EN_AWARDSTATE)RankManager.Instance.PowerStages[i].m_state);
        }
    }

    private void ClosePowerStage()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_powerStage.SetActive(false);
    }

    public void ShowPowerAward(GameDefine.ObjectInfo[] infos)
    {
        m_getPowerAwardGo.SetActive(true);
        m_curPowerAwards = infos;
        // Uses the same grow-or-trim reuse as ShowPopAward but has no weapon panel, so every award
        // takes a grid cell.
        List<AwardItem> itemList = m_powerAwardGrid.transform.GetComponentsInChildren<AwardItem>(true).ToList();
        int itemCount = itemList.Count;
        if (m_curPowerAwards.Length > itemCount)
        {
            GameObject go = null;
            for (int i = m_curPowerAwards.Length - itemCount; i > 0; i--)
            {
                go = GameObject.Instantiate(m_powerAwardItem.gameObject);
                go.SetActive(true);
                go.transform.SetParent(m_powerAwardGrid.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                AwardItem tAward = go.GetComponent<AwardItem>();
                itemList.Add(tAward);
            }
        }
        else
        {
            for (int i = itemCount - 1; i > (m_curPowerAwards.Length - 1); i--)
            {
                itemList[i].gameObject.SetActive(false);
                itemList.RemoveAt(i);
            }
        }

        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(true);
            itemList[i].UpdateUI(m_curPowerAwards[i]);
        }
    }
    /// <summary>
    /// 领取战力奖励
    /// </summary>
    public void GetPowerAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_getPowerAwardGo.SetActive(false);
        for (int i = 0; i < m_curPowerAwards.Length; i++)
        {
            AddObjectManager.Instance.AddObjectByObjectInfo(m_curPowerAwards[i]);
        }
        // Re-reads every stage state after granting, so the list shows the states RankManager
        // currently holds.
        for (int i = 0; i < powerStageList.Count; i++)
        {
            powerStageList[i].UpdateState((EN_AWARDSTATE)RankManager.Instance.PowerStages[i].m_state);
        }
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }


    private void DoBattle()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        // Sets endless mode and records a join statistic before loading the "loading" scene.
        GlobalData.SetModeType(EN_MODETYPE.E_Infinite);
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.joinEndless, 1);
        Application.LoadLevel("loading");
    }

    /// <summary>
    ///开始游戏
    /// </summary>
    private void GotoBattle()
    {

        // A restart always begins from level count 0.
        GlobalData.InfiniteLevelCount = 0;
        DoBattle();
    }
    /// <summary>
    /// 从最大关卡开始玩
    /// </summary>
    void ContinuBattle()
    {
        int max = SaveManager.Instance.GetMaxInfinite();

        // Rounds the best level down to a multiple of 10: max 37 gives 30 and max 9 gives 0.
        // Mathf.Max keeps the start at 0 or above.
        int start = Mathf.Max(0,(max/10)*10);//取整数
        GlobalData.InfiniteLevelCount = start;
        DoBattle();
    }
}
