/*
 * Runs the victory screen for a campaign level: it reads the level's three objectives from the
 * level table, reveals the completed ones one by one, animates the experience bar and grants gold,
 * diamonds and dropped items. Start looks up the UI nodes, then computes results before anything
 * is animated or saved. Timer callbacks chain the reveal steps in order. FixedUpdate animates the
 * bar between the fill values that ProgressExp sets, calling ProgressExp again after each full bar
 * until the leftover experience is used up. LockLevel records clear status and stars and unlocks
 * follow-up levels in save data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class SucessBoardManager : MonoBehaviour
{
    private GameObject m_awardOneNode = null;
    private GameObject m_awardTwoNode = null;
    private GameObject m_awardThreeNode = null;

    private Image m_awardOne = null;
    private Image m_awardTwo = null;
    private Image m_awardThree = null;

    private Image m_expProgress = null;

    private Text m_awardTextOne = null;
    private Text m_awardTextTwo = null;
    private Text m_awardTextThree = null;
    private Text m_expValue = null;
    private Text m_coinValue = null;
    private Text m_diamondValue = null;
    private Transform m_expValuePercent = null;
    private Transform m_coinValuePercent = null;
    private Transform m_diamondValuePercent = null;
    private Text m_expVipValue = null;
    private Text m_coinVipValue = null;
    private Text m_diamondVipValue = null;
    private Text m_levelValue = null;

    /// <summary>
    /// Objective types and counters are held as ObscuredInt, which keeps them in encoded form in
    /// memory.
    /// </summary>
    private ObscuredInt m_awardOneType;
    private ObscuredInt m_awardTwoType;
    private ObscuredInt m_awardThreeType;
    /// <summary>
    /// One-based cursors into m_missionArray for the two staggered reveal chains; both stop once
    /// they reach m_finishMissionCount.
    /// </summary>
    private ObscuredInt m_missionCount = 1;
    private ObscuredInt m_missionEffectCount = 1;
    private float m_awardOneValue;
    private float m_awardTwoValue;
    private float m_awardThreeValue;

    private Button m_returnChoose;
    private Button m_nextLevel;

    private int m_finishMissionCount;
    private bool m_isStartLv = false;
    /// <summary>
    /// Seconds elapsed in the current bar animation; FixedUpdate divides it by 0.8 so each segment
    /// lasts 0.8 seconds.
    /// </summary>
    private ObscuredFloat m_lvPercentTime = 0;

    /// <summary>
    /// Start and target fill fractions of the current bar segment; a target of 1 marks a segment
    /// that fills the bar and so a level-up.
    /// </summary>
    private ObscuredFloat m_curExpPercent;
    private ObscuredFloat m_wiiExpPercent;
    /// <summary>
    /// Experience not yet applied to the bar, spent across segments by ProgressExp.
    /// </summary>
    private ObscuredFloat m_extraExp = 0;
    private int m_playerLevel;
    private bool m_levelUp = false;

    /// <summary>
    /// Holds the numbers (1 to 3) of the finished objectives in objective order, packed from index
    /// 0.
    /// </summary>
    private int[] m_missionArray;
    private Transform m_success_ScrollZ;

    void Start()
    {     
        m_missionArray = new int[3];
        m_awardOneNode = transform.Find("awardInfo_1").gameObject;
        m_awardTwoNode = transform.Find("awardInfo_2").gameObject;
        m_awardThreeNode = transform.Find("awardInfo_3").gameObject;

        m_awardOne = m_awardOneNode.transform.Find("award_1").gameObject.GetComponent<Image>();
        m_awardTwo = m_awardTwoNode.transform.Find("award_2").gameObject.GetComponent<Image>();
        m_awardThree = m_awardThreeNode.transform.Find("award_3").gameObject.GetComponent<Image>();

        m_expProgress = transform.Find("prgressUnderboard/currentProgress").GetComponent<Image>();

        m_awardTextOne = m_awardOne.transform.Find("award_text_1").gameObject.GetComponent<Text>();
        m_awardTextTwo = m_awardTwo.transform.Find("award_text_2").gameObject.GetComponent<Text>();
        m_awardTextThree = m_awardThree.transform.Find("award_text_3").gameObject.GetComponent<Text>();

        m_expValue = transform.Find("expImg/expCount").GetComponent<Text>();
        m_coinValue = transform.Find("passImg/goldImg/coin_value").GetComponent<Text>();
        m_diamondValue = transform.Find("passImg/diamondImg/diamond_value").GetComponent<Text>();
        m_expValuePercent = transform.Find("expImg/expPercent");
        m_coinValuePercent = transform.Find("passImg/goldImg/goldPercent");
        m_diamondValuePercent = transform.Find("passImg/diamondImg/dimondPercent");
        m_expVipValue = m_expValuePercent.Find("vipValue").GetComponent<Text>();
        m_coinVipValue = m_coinValuePercent.Find("vipValue").GetComponent<Text>();
        m_diamondVipValue = m_diamondValuePercent.Find("vipValue").GetComponent<Text>();
        m_levelValue = transform.Find("lvBG/lvNumber").GetComponent<Text>();

        m_returnChoose = transform.Find("exitButtonFirst").GetComponent<Button>();
        m_nextLevel = transform.Find("nextLevel").GetComponent<Button>();

        // Objective types and thresholds come from the level table row keyed by the current level
        // number, and showMission tests them.
        m_awardOneType = level.Instance().getIntById(GlobalData.levelNum.ToString(), "obj_1_type");
        m_awardTwoType = level.Instance().getIntById(GlobalData.levelNum.ToString(), "obj_2_type");
        m_awardThreeType = level.Instance().getIntById(GlobalData.levelNum.ToString(), "obj_3_type");

        m_awardOneValue = level.Instance().getFloatById(GlobalData.levelNum.ToString(), "obj_1_param");
        m_awardTwoValue = level.Instance().getFloatById(GlobalData.levelNum.ToString(), "obj_2_param");
        m_awardThreeValue = level.Instance().getFloatById(GlobalData.levelNum.ToString(), "obj_3_param");

        // The bar starts at the hero's current experience fraction, for example 30 of 100 gives
        // 0.3.
        m_curExpPercent = (PlayerDataManager.GetInstance().m_playerData.hero_cur_EXP / (float)PlayerDataManager.GetInstance().m_playerData.hero_MaxEXP);
        m_expProgress.fillAmount = m_curExpPercent;

        m_success_ScrollZ = transform.Find("sucess_ScrollP/sucess_ScrollZ");
 
        // showMission must run before showSucessBoard and LockLevel, because both read
        // m_finishMissionCount, which it fills.
        refreshLevel();
        showMission();
        showMoney();
        showSucessBoard();
        LockLevel();
        vp_GlobalEvent<bool>.Send(EventName.MUSICSTOP, true);
        AudioMusicManager.PlayEffectByID("BG_sucess", GetComponent<AudioSource>(), 0, false);

        vp_GlobalEvent.Send(EventName.NEXT_LEVEL);
    }

    void showSucessBoard()
    {
        ShowDropItem();
        // Timeline from Start: title at 0.5 s, then objective icons from 1.0 s and star particles
        // from 1.5 s, each 0.35 s apart; rewards are granted at 4.5 s.
        TimerUtil.In(0.5f, showTitleEffect);
        TimerUtil.In(4.5f, LevelEnd);
    }

    void showTitleEffect()
    {
        GameObject effect = gameObject.transform.Find("Amin").gameObject;
        effect.SetActive(true);
        TimerUtil.In(0.5f, showMissionEffect);
        TimerUtil.In(1.0f, showMissionParticleEffect);
    }

    void showMissionParticleEffect()
    {
        // The node name comes from the objective number, so the first finished objective being
        // number 2 gives "awardNode_2"; nodes that are not found are skipped.
        string missionNode = "awardNode_" + m_missionArray[m_missionEffectCount-1];
        Transform missionTr = transform.Find(missionNode);

        if (missionTr)
        {
            string EKnode = missionNode + "/award_" + m_missionArray[m_missionEffectCount-1] + "/uief_xingxing_award";
            Transform EKTr = transform.Find(EKnode);

            // Activates the star particle child under that objective's award icon.
            EKTr.gameObject.SetActive(true);
        }

        // Reschedules itself until each finished objective has had its particle shown.
        if (m_missionEffectCount < m_finishMissionCount)
        {
            ++m_missionEffectCount;
            TimerUtil.In(0.35f, showMissionParticleEffect);
        }
    }

    void showMissionEffect()
    {
        AudioMusicManager.PlayEffectByID("UI_score");
        // With no finished objectives the array slot is still 0, so this looks for "awardNode_0"
        // and does nothing if that node is absent.
        Transform missionTr = transform.Find("awardNode_" + m_missionArray[m_missionCount-1].ToString());
        if (missionTr)
        {
            missionTr.gameObject.SetActive(true);
        }

        if (m_missionCount < m_finishMissionCount)
        {
            ++m_missionCount;
            TimerUtil.In(0.35f, showMissionEffect);
        }
        else if (PlayerDataManager.GetInstance().GetPlayerLevel() < 40)
        {
            TimerUtil.In(0.7f, showProgressEffect);            
        }
    }

    void showProgressEffect()
    {
        // Base experience reward times (1 + VIP experience bonus), for example 100 with a 0.2
        // bonus gives 120, before GlobalData.GetExpCount adjusts it.
        float res = (MissionInfo.GetMissonAward(GlobalData.levelNum,2)) * (1 + VipManage.GetInstance().GetExpAdd());
        m_extraExp = GlobalData.GetExpCount(res);
        ProgressExp();
    }

    /// <summary>
    /// Works out one bar segment: it applies as much of m_extraExp as fits in the current level and
    /// sets the target fill for FixedUpdate to animate.
    /// </summary>
    void ProgressExp()
    {
        HeroData playerData = PlayerDataManager.GetInstance().m_playerData;
        // Reads current experience from player data each time, so a later segment starts from what
        // AddExp left there.
        m_curExpPercent = (playerData.hero_cur_EXP / (float)playerData.hero_MaxEXP);
        float newExp = (playerData.hero_MaxEXP - playerData.hero_cur_EXP);

        // Fits within this level: with 30 of 100 and 50 extra, the target becomes 0.3 + 0.5 = 0.8
        // and the pool empties.
        if (m_extraExp < newExp)
        {
            PlayerDataManager.GetInstance().AddExp(m_extraExp);
            m_wiiExpPercent = m_curExpPercent + (m_extraExp / (float)playerData.hero_MaxEXP);
            m_extraExp = 0;
        }
        else
        {
            // Overflows this level: with 30 of 100 and 90 extra, the bar fills to 1, 70 is added
            // and 20 carries over to the next segment.
            m_wiiExpPercent = 1;

            if (PlayerDataManager.GetInstance().GetPlayerLevel() == 39)
            {
                // At level 39 the hero is set straight to level 40 and any remaining experience is
                // dropped.
                PlayerDataManager.GetInstance().m_playerData.hero_cur_level = 40;
                m_extraExp = 0;
            }
            else
            {
                PlayerDataManager.GetInstance().AddExp(newExp);                
                m_extraExp = m_extraExp - newExp;
            }
        }
        
        m_isStartLv = true;
    }

    void LevelEnd()
    {
        // Gold is the level's gold reward scaled by the VIP gold bonus, for example 100 × 1.2 =
        // 120, and is truncated to int before GetDropCount.
        float goldCount = (MissionInfo.GetMissonAward(GlobalData.levelNum, 1) * (1 + VipManage.GetInstance().GetGoldAdd()));
        ObscuredInt diamondCount = (int)(DropItemDataManger.Instance.GetDropItemNumByType(DropItemDataManger.EN_DropItemType.e_diamond) * (1 + VipManage.GetInstance().GetDiamondAdd()));
        GameDefine.ObjectInfo o_info;

        o_info = new GameDefine.ObjectInfo();
        o_info.objectType = GameDefine.EN_ObjectType.ObjectGold;
        o_info.objectNum = GlobalData.GetDropCount((int)goldCount);
        AddObjectManager.Instance.AddObjectByObjectInfo(o_info);

        o_info = new GameDefine.ObjectInfo();
        o_info.objectType = GameDefine.EN_ObjectType.ObjectDiamond;
        o_info.objectNum = GlobalData.GetDropCount((int)diamondCount);
        AddObjectManager.Instance.AddObjectByObjectInfo(o_info);

        Dictionary<int, DropItem> item_info = DropItemDataManger.Instance.GetItems();

        foreach (int  key in item_info.Keys)
        {            
            DropItem curItem = item_info[key];
            // Drops stored under key 1234 go into LuckBagManager's count and are saved right away
            // instead of being granted as an inventory item.
            if (key == 1234)
            {
                // 幸运币数量
                LuckBagManager.AddNumber(curItem.itemCount);
                SaveManager.Instance.saveLuckBag();
                continue;
            }

            o_info = new GameDefine.ObjectInfo();
            o_info.objectType = GameDefine.EN_ObjectType.ObjectItem;
            o_info.objectNum = GlobalData.GetDropCount(curItem.itemCount);
            o_info.objectId = key;
            AddObjectManager.Instance.AddObjectByObjectInfo(o_info);
        }

        // The buttons are only enabled after every reward has been granted.
        EnableButton();
    }

    void EnableButton()
    {
        m_returnChoose.interactable = true;
        m_nextLevel.interactable = true;

        // Also sends SENDPOP so that pop-up windows can be shown after rewards.
        vp_GlobalEvent.Send(EventName.SENDPOP);
    }

    void refreshLevel()
    {
        m_playerLevel = (int) PlayerDataManager.GetInstance().P_playerData.m_level;
        m_levelValue.text = m_playerLevel.ToString();
    }

    /// <summary>
    /// Animates the bar once ProgressExp has set a segment; Mathf.Lerp clamps its fraction, so the
    /// fill stops at the target after 0.8 s.
    /// </summary>
    void FixedUpdate()
    {
        if (m_isStartLv)
        {
            m_lvPercentTime += Time.deltaTime;
            m_expProgress.fillAmount = Mathf.Lerp(m_curExpPercent, m_wiiExpPercent, m_lvPercentTime / 0.8f);

            // The segment ends only when the fill reaches a target that differs from its start.
            if (m_expProgress.fillAmount >= m_wiiExpPercent && m_curExpPercent != m_wiiExpPercent)
            {
                m_isStartLv = false;

                if (m_wiiExpPercent == 1)
                {
                    // A full bar means one level gained, so the shown level goes up and the next
                    // segment is computed at once with the timer reset.
                    ++m_playerLevel;
                    m_levelValue.text = m_playerLevel.ToString();

                    m_lvPercentTime = 0;
                    ProgressExp();

                    // The level-up pop-up is shown once, after the last full bar, when no extra
                    // experience is left.
                    if (m_levelUp == false && m_extraExp == 0)
                    {
                        m_levelUp = true;
                        playerLevel();                        
                    }
                }                
            }
        }
    }

    void playerLevel()
    {
        // The only caller sets m_levelUp to true first, so that call always shows the level-up
        // pop-up.
        if (m_levelUp)
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_LevelUp, false);
        }
        else
        {
            vp_GlobalEvent<int>.Send("GUIDE_START", 53);
        }
    }

    void showMoney()
    {
        // Shown values are base rewards before the VIP bonus; the bonus is shown beside them as a
        // percentage.
        m_expValue.text = GlobalData.GetExpCount(MissionInfo.GetMissonAward(GlobalData.levelNum, 2)).ToString();
        m_coinValue.text = GlobalData.GetDropCount((int)MissionInfo.GetMissonAward(GlobalData.levelNum, 1)).ToString();
        m_diamondValue.text = GlobalData.GetDropCount(DropItemDataManger.Instance.GetDropItemNumByType(DropItemDataManger.EN_DropItemType.e_diamond)).ToString();

        if (VipManage.GetInstance().GetIsBuyVip())
        {
            // A bonus fraction of 0.2 is shown as "+20%".
            m_expVipValue.text = "+" + VipManage.GetInstance().GetExpAdd() * 100 + "%";
            m_coinVipValue.text = "+" + VipManage.GetInstance().GetGoldAdd() * 100 + "%";
            m_diamondVipValue.text = "+" + VipManage.GetInstance().GetDiamondAdd() * 100 + "%";
        }
        else
        {
            // Without VIP the whole bonus node is hidden, not just emptied.
            m_expValuePercent.gameObject.SetActive(false);
            m_coinValuePercent.gameObject.SetActive(false);
            m_diamondValuePercent.gameObject.SetActive(false);
        }
    }

    void showMission()
    {
        // Each finished objective appends its number, so finishing objectives 1 and 3 gives [1, 3,
        // 0] with a count of 2.
        if (MissionInfo.isFinishMission(m_awardOneType, m_awardOneValue))
        {
            m_missionArray[m_finishMissionCount] = 1;
            ++m_finishMissionCount;
            
        }

        if (MissionInfo.isFinishMission(m_awardTwoType, m_awardTwoValue))
        {
            m_missionArray[m_finishMissionCount] = 2;
            ++m_finishMissionCount;
        }

        if (MissionInfo.isFinishMission(m_awardThreeType, m_awardThreeValue))
        {
            m_missionArray[m_finishMissionCount] = 3;
            ++m_finishMissionCount;
        }

        m_awardTextOne.text = MissionInfo.GetMissionInfo(GlobalData.levelNum, 1);
        m_awardTextTwo.text = MissionInfo.GetMissionInfo(GlobalData.levelNum, 2);
        m_awardTextThree.text=MissionInfo.GetMissionInfo(GlobalData.levelNum, 3);
    }

    /// <summary>
    /// 显示战利品
    /// </summary>
    private void ShowDropItem()
    {
        Dictionary<int, DropItem> item_info = DropItemDataManger.Instance.GetItems();
        foreach (int key in item_info.Keys)
        {
            // Makes one result row per dropped item from the SucDropItem prefab, placed under the
            // scroll content.
            GameObject itemObj = Instantiate(Resources.Load("common/SucDropItem")) as GameObject;
            itemObj.transform.SetParent(m_success_ScrollZ);
            itemObj.transform.localScale = Vector3.one;

            // icon
            Sprite itemIcon = IconManager.Instance.GetSpriteOfItemByItemId(key);
            Image icon= itemObj.transform.Find("icon").GetComponent<Image>();
            icon.sprite = itemIcon;


            // iconbg
            Sprite itemIconBg = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, key);
            Image iconbg= itemObj.transform.Find("iconbg").GetComponent<Image>();
            iconbg.sprite = itemIconBg;
           
            // name
            Text nameText= itemObj.transform.Find("name").GetComponent<Text>();
            // Key 1234 has no row in the items table, so its name is set here.
            if (key == 1234)
            {
                nameText.text = "Lucky Bag";
            }
            else
            {
                string itemName = items.Instance().getById(key.ToString(), "items_name");
                nameText.text = itemName;
            }
          
            
            // num
            int itemNum = GlobalData.GetDropCount(item_info[key].itemCount);
            Text num = itemObj.transform.Find("num").GetComponent<Text>();
            num.text =itemNum.ToString();
        }

        // Content width grows 100 units per item so that the scroll view fits them all, for
        // example 4 items give 400 × 120.
        m_success_ScrollZ.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(item_info.Count * 100, 120);
    }

    //第一次过关后解锁更多等级
    void LockLevel()
    {
        //保存通关进度
        if(SaveManager.Instance.loadLevelStatusForLevel(GlobalData.levelNum) == 1)
        {
            // Save status 1 changes to 2 on the first clear, and the game-data progress marker is
            // updated only then.
            SaveManager.Instance.saveLevelStatus(GlobalData.levelNum, 2);
            if (GlobalData.levelNum <= 20)
            {
                PlayerDataManager.GetInstance().P_gameData.m_level_no_s = GlobalData.levelNum;
            }
            else
            {
                // Levels above 20 are counted from 21 in a second progress field, so level 23 is
                // stored as 3.
                PlayerDataManager.GetInstance().P_gameData.m_level_no_d = GlobalData.levelNum - 20;
            }
        }
        
        // Stars are written only when this run's count is at least the saved count, so the best
        // result is kept.
        if(SaveManager.Instance.loadLevelStarForLevel(GlobalData.levelNum) <= m_finishMissionCount)
        {
            SaveManager.Instance.saveLevelStar(GlobalData.levelNum, m_finishMissionCount);
        }

        //判断这一关是否可以解锁新的关卡
        for (int i = 1; i <= 3; ++i)
        {
            // Each of the level's three unlock slots is checked; type 1 means its parameter names
            // a level to unlock.
            int num = level.Instance().getIntById(GlobalData.levelNum.ToString(), "unlock_"+i+"_type");
            if(num == 1)//可以解锁
            {
                int levelReq = level.Instance().getIntById(GlobalData.levelNum.ToString(), "unlock_" + i + "_param");
                // Only a level still at status 0 is raised to 1, so levels already unlocked or
                // cleared keep their status.
                if(SaveManager.Instance. loadLevelStatusForLevel(levelReq) == 0)
                {
                    SaveManager.Instance.saveLevelStatus(levelReq, 1);
                }
               
            }
        }
    }
    public void ExitButton()
    {
        // Sends GUIDE_FINISH with 14 so that the guide system can react to leaving this screen.
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 14);
    }

    public void nextLevelButton()
    {
    }
}
