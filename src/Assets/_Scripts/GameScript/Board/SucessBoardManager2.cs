/*
 * Runs the results screen for endless mode: it shows the VIP-adjusted score, headshots, best
 * combo, coins and diamonds, and lists the dropped items. Start fills the UI, schedules the title
 * effect, reward grant and button enabling, and adds this run's kill and headshot counts to the
 * saved totals and daily data before saving. Coins are built from per-level rewards in the
 * endless_level table, capped at the level the enemy spawner has reached. LevelEnd is public and
 * static, so it can grant rewards and record the score without an instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class SucessBoardManager2 : MonoBehaviour
{
    private Text m_coinValue = null;    
    private Text m_diamondValue = null;
    private Transform m_coinValuePercent = null;
    private Transform m_diamondValuePercent = null;
    private Text m_coinVipValue = null;
    private Text m_diamondVipValue = null;
    private Button m_returnChoose;
    private Button m_repeatGame;
    private Transform m_success_ScrollZ;

    private Text m_allCountT;
    private Text m_headCountT;
    private Text m_comboMaxT;
    private Text m_vipPercent;

    void Start()
    {
        m_allCountT = transform.Find("endCounts/allCount").GetComponent<Text>();
        m_headCountT = transform.Find("endCounts/headCount").GetComponent<Text>();
        m_comboMaxT = transform.Find("endCounts/comboMax").GetComponent<Text>();
        m_vipPercent = transform.Find("endCounts/vipPercent").GetComponent<Text>();
        m_coinValue = transform.Find("passImg/goldImg/coin_value").GetComponent<Text>();
        m_diamondValue = transform.Find("passImg/diamondImg/diamond_value").GetComponent<Text>();
        m_coinValuePercent = transform.Find("passImg/goldImg/goldPercent");
        m_diamondValuePercent = transform.Find("passImg/diamondImg/dimondPercent");
        m_coinVipValue = m_coinValuePercent.Find("vipValue").GetComponent<Text>();
        m_diamondVipValue = m_diamondValuePercent.Find("vipValue").GetComponent<Text>();        
        m_returnChoose = transform.Find("ok").GetComponent<Button>();
        m_repeatGame = transform.Find("repeat").GetComponent<Button>();
        m_success_ScrollZ = transform.Find("sucess_ScrollP/sucess_ScrollZ");

        showMoney();
        showSucessBoard();

        // Kill and headshot counts are added to both lifetime game data and daily data, and game
        // data is saved straight after.
        PlayerDataManager.GetInstance().P_gameData.m_KillNum += GameStatistics.GetKillEnemyCount();
        PlayerDataManager.GetInstance().P_gameData.m_HeadShootNum += GameStatistics.GetHitHeadCount();
		SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_killNum, GameStatistics.GetKillEnemyCount());
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_headShoot, GameStatistics.GetHitHeadCount());
        SaveManager.Instance.SaveGameData(PlayerDataManager.GetInstance().P_gameData);

        vp_GlobalEvent<bool>.Send(EventName.MUSICSTOP, true);
        AudioMusicManager.PlayEffectByID("BG_sucess", GetComponent<AudioSource>(), 0, false);
    }

    void showMoney()
    {        
        // The total score already includes the VIP score bonus, via GetScore.
        m_allCountT.text = string.Format("{0}", GetScore());
        m_headCountT.text = string.Format("爆 头 : {0}", EndlessCalculation.Instance.HeadCount);
        m_comboMaxT.text = string.Format("最 多 连 续 击 杀 : {0}", EndlessCalculation.Instance.ComboMax);

        m_coinValue.text = GetCoin().ToString();
        m_diamondValue.text = DropItemDataManger.Instance.GetDropItemNumByType(DropItemDataManger.EN_DropItemType.e_diamond).ToString();

        if (VipManage.GetInstance().GetIsBuyVip())
        {            
            // The VIP score line is shown only for VIP players and is hidden otherwise.
            m_vipPercent.text = string.Format("V I P 分 数 加 成 : {0}%", VipManage.GetInstance().GetScoreAdd() * 100);            
            m_coinVipValue.text = "+" + VipManage.GetInstance().GetGoldAdd() * 100 + "%";
            m_diamondVipValue.text = "+" + VipManage.GetInstance().GetDiamondAdd() * 100 + "%";
        }
        else
        {
            m_coinValuePercent.gameObject.SetActive(false);
            m_diamondValuePercent.gameObject.SetActive(false);
            m_vipPercent.gameObject.SetActive(false);
        }
    }

    void showSucessBoard()
    {
        ShowDropItem();
        TimerUtil.In(0.5f, showTitleEffect);
        // Rewards are granted at 1.5 s and the buttons enabled 0.1 s later, so buttons come on
        // after the grant.
        TimerUtil.In(1.5f, LevelEnd);
        TimerUtil.In(1.6f, EnableButton);
    }

    void showTitleEffect()
    {
        GameObject effect = gameObject.transform.Find("Amin").gameObject;
        effect.SetActive(true);
    }

    static int GetScore()
    {
        // The total score is scaled by the VIP score bonus and truncated, for example 1000 × 1.1
        // gives 1100.
        float totalAll = EndlessCalculation.Instance.TotalScore * (1.0f + VipManage.GetInstance().GetScoreAdd());
        int res = (int)totalAll;

        return res;
    }

    static float GetCoin()
    {
        float coinAll = 0;
        int killRange = GlobalData.InfiniteLevelCount;
        // Sums one reward per stage from 1 to InfiniteLevelCount - 1, capping each stage at the
        // spawner's current level id. With a count of 4 and a current level of 2, this gives
        // reward(1) + reward(2) + reward(2).
        for (int i = 1; i < killRange; ++i)
        {
            // 至少有打过的关卡数那么多的奖励
            int level = Mathf.Min(i, int.Parse(EnemyBornManager.Instance.GetLevelId()));
            coinAll += endless_level.Instance().getFloatById(level.ToString(), "reward_coin");
        }
        return coinAll;
    }

    public static void LevelEnd()
    {
        // The VIP-adjusted score is sent to RankManager before any currency is granted.
        RankManager.Instance.SetPlayerScore(GetScore());

        float goldCount = (GetCoin() * (1 + VipManage.GetInstance().GetGoldAdd()));
        ObscuredInt diamondCount = (int)(DropItemDataManger.Instance.GetDropItemNumByType(DropItemDataManger.EN_DropItemType.e_diamond) * (1 + VipManage.GetInstance().GetDiamondAdd()));
        GameDefine.ObjectInfo o_info;

        o_info = new GameDefine.ObjectInfo();
        o_info.objectType = GameDefine.EN_ObjectType.ObjectGold;
        o_info.objectNum = (int)goldCount;
        AddObjectManager.Instance.AddObjectByObjectInfo(o_info);

        // The diamond grant reuses o_info and changes only its type and count.
        o_info.objectType = GameDefine.EN_ObjectType.ObjectDiamond;
        o_info.objectNum = diamondCount;
        AddObjectManager.Instance.AddObjectByObjectInfo(o_info);

        Dictionary<int, DropItem> item_info = DropItemDataManger.Instance.GetItems();

        foreach (int key in item_info.Keys)
        {
            DropItem curItem = item_info[key];
            o_info = new GameDefine.ObjectInfo();
            o_info.objectType = GameDefine.EN_ObjectType.ObjectItem;
            // Item counts here are granted exactly as dropped, not passed through
            // GlobalData.GetDropCount.
            o_info.objectNum = curItem.itemCount;
            o_info.objectId = key;
            AddObjectManager.Instance.AddObjectByObjectInfo(o_info);
        }
    }

    void EnableButton()
    {
        m_returnChoose.interactable = true;
        m_repeatGame.interactable = true;
    }

    /// <summary>
    /// 显示战利品
    /// </summary>
    private void ShowDropItem()
    {
        Dictionary<int, DropItem> item_info = DropItemDataManger.Instance.GetItems();
        foreach (int key in item_info.Keys)
        {
            GameObject itemObj = Instantiate(Resources.Load("common/SucDropItem")) as GameObject;
            itemObj.transform.SetParent(m_success_ScrollZ);
            itemObj.transform.localScale = Vector3.one;

            // icon
            Sprite itemIcon = IconManager.Instance.GetSpriteOfItemByItemId(key);
            Image icon = itemObj.transform.Find("icon").GetComponent<Image>();
            icon.sprite = itemIcon;


            // iconbg
            Sprite itemIconBg = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, key);
            Image iconbg = itemObj.transform.Find("iconbg").GetComponent<Image>();
            iconbg.sprite = itemIconBg;


            // name
            string itemName = items.Instance().getById(key.ToString(), "items_name");
            Text nameText = itemObj.transform.Find("name").GetComponent<Text>();
            nameText.text = itemName;


            // num
            int itemNum = item_info[key].itemCount;
            Text num = itemObj.transform.Find("num").GetComponent<Text>();
            num.text = itemNum.ToString();
        }

        // Content width is 100 units per dropped item, so the scroll view fits them all.
        m_success_ScrollZ.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(item_info.Count * 100, 120);
    }

    public void ExitButton()
    {        
    }

    public void repeatButton()
    {
    }
}
