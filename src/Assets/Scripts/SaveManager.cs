/*
 * Stores the player's progress, settings, counters and reward states through Unity's PlayerPrefs,
 * using one eagerly created shared instance plus some static helpers. Most load and save pairs map
 * a value or a fixed-size record to named keys, and several counters read a stored value, add to
 * it and write it back. Level progress lives in memory in ModeGroup: InitModeData builds it from
 * the mode config table and LoadModeData fills it from stored keys. The level accessors load it on
 * first use, and every level write rewrites the keys of all modes. Power stage and rank award
 * lists combine config rows with saved int arrays and roll random rewards for rows that have no
 * saved data. The online reward methods index arrays that LoadOnlineData allocates, so it must run
 * before CheckState, SetOnlineStates or SaveOnlineData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;



/// <summary>
/// 数据保存范例
/// </summary>
public class SaveManager
{
    //在线奖励状态：0未开始 1计时中 2可领取 3已领取
    public static class EN_ONLINE_STATE
    {
        public const int Run = 1;
        public const int Finish = 2;
    }
    public static class ONLINESTATE
    {
        public const int MAXSTATE = 3;
    }
    //模式数量
    public ObscuredInt ModeCount;
    /// <summary>
    /// GetAllStarCount sums this many entries of the first mode's LevelStars, so that array must
    /// hold at least this many.
    /// </summary>
    public ObscuredInt m_maxLevelCount = 80;
    /// <summary>
    /// Created when the type initializes; with the constructor private, every caller shares this
    /// one object's fields through Instance.
    /// </summary>
    private static SaveManager m_instance = new SaveManager();
    private SaveManager() { }
    public static SaveManager Instance { get { return m_instance; } }

    //模式组数据
    public ModeData[] ModeGroup;

    //联运首充礼包
    public ObscuredFloat CostMoney;
    /// <summary>
    /// Read from storage by LoadFirstGift; SetCostMoney raises it to 1 once total spending reaches
    /// 6, unless it is already 2.
    /// </summary>
    public ObscuredInt GiftState;
    //在线时间奖励
    public ObscuredInt[] OnlineStates;
    public float OnlineTime;
    public float[] m_onlineCondition;
    /// <summary>
    /// 辅助瞄准开关
    /// </summary>
    public bool GetAssistAim()
    {
        // A missing key reads as 0, so the option is off by default and only a stored 1 turns it
        // on.
        return PlayerPrefs.GetInt("AssistAim") == 1;
    }

    public void SaveAssistAim(bool state)
    {
        int saveValue = -1;
        saveValue = state ? 1 : 0;
        PlayerPrefs.SetInt("AssistAim", saveValue);
    }

    /// <summary>
    /// 礼包弹出次数
    /// </summary>
    public int LoadGiftPopCount(int popID)
    {
        // One key per popup ID, e.g. popID 3 uses "GiftPopID3"; an ID that was never saved reads
        // 0.
        int val = PlayerPrefs.GetInt("GiftPopID" + popID.ToString(), 0);
        return val;
    }

    public void SaveGiftPopCount(int popID, int addCount)
    {
        // Read, add and write back; a negative addCount lowers the count and nothing clamps it.
        int val = PlayerPrefs.GetInt("GiftPopID" + popID.ToString(), 0);
        val += addCount;
        PlayerPrefs.SetInt("GiftPopID" + popID.ToString(), val);
    }

    public void ResetGiftPopCount(int popID)
    {
        PlayerPrefs.SetInt("GiftPopID" + popID.ToString(), 0);
    }


    /// <summary>
    /// 根据章节获得道具引导推荐标志
    /// </summary>
    /// <param name="chapter"></param>
    /// <returns></returns>
    public int GetChapterDimandFlag(int chapter)
    {
        // Keyed "Chapter_" plus the chapter number; chapters never set read as 0.
        int flag = PlayerPrefs.GetInt("Chapter_" + chapter, 0);
        return flag;
    }

    public void SetChapterDimandFlag(int chapter, int flag)
    {
        PlayerPrefs.SetInt("Chapter_" + chapter, flag);
    }


    /// <summary>
    /// 今日在某一章节失败的次数
    /// </summary>
    /// <returns></returns>
    public int LoadTodayFaileNum()
    {
        int failNum = PlayerPrefs.GetInt("TodayBattleFaile", 0);
        return failNum;
    }
    public void SaveTodayFaileNum(int count)
    {
        // Adds count to the stored total instead of replacing it; ResetTodayFialeNum sets it back
        // to 0.
        int failNum = PlayerPrefs.GetInt("TodayBattleFaile", 0);
        failNum += count;
        PlayerPrefs.SetInt("TodayBattleFaile", failNum);
    }

    public void ResetTodayFialeNum()
    {
        PlayerPrefs.SetInt("TodayBattleFaile", 0);
    }



  

  


    #region 模式管理

    /// <summary>
    /// 初始化模式数据
    /// </summary>
    public void InitModeData()
    {
        // Config rows are looked up by the string IDs "1" to ModeCount, so row "1" fills
        // ModeGroup[0], and so on.
        ModeCount = mode.Instance().num();
        ModeGroup = new ModeData[ModeCount];
        for (int i = 0; i < ModeCount; i++)
        {
            ModeGroup[i] = new ModeData();
            ModeGroup[i].ID = mode.Instance().getIntById((i + 1).ToString(), "ID");
            ModeGroup[i].ModeName = mode.Instance().getById((i + 1).ToString(), "ModeName");
            ModeGroup[i].LevelCount = mode.Instance().getIntById((i + 1).ToString(), "LevelCount");
            ModeGroup[i].LockState = mode.Instance().getIntById((i + 1).ToString(), "LockState");
            // Modes with LevelCount of zero or less keep null level arrays; LoadModeData and
            // SaveModeData check LevelCount before touching them.
            if (ModeGroup[i].LevelCount > 0)
            {
                ModeGroup[i].LevelStates = new int[ModeGroup[i].LevelCount];
                ModeGroup[i].LevelStars = new int[ModeGroup[i].LevelCount];
            }
        }

    }

    /// <summary>
    /// 加载模式数据
    /// </summary>
    public void LoadModeData()
    {
        // Rebuilds ModeGroup from config on each call, which discards any in-memory changes that
        // were not saved yet.
        InitModeData();
        for (int i = 0; i < ModeCount; i++)
        {
            // Ends the whole mode loop at the first mode without levels, so later modes keep the
            // zero-filled arrays from InitModeData.
            if (ModeGroup[i].LevelCount <= 0) { break; }
            for (int n = 0; n < ModeGroup[i].LevelCount; n++)
            {
                // Keys use the zero-based mode and level indexes, e.g. mode 0, level index 2 reads
                // "Mode0LevelStates2".
                ModeGroup[i].LevelStates[n] = PlayerPrefs.GetInt("Mode" + i + "LevelStates" + n, 0);
                ModeGroup[i].LevelStars[n] = PlayerPrefs.GetInt("Mode" + i + "LevelStars" + n, 0);
                //第一个关卡的状态特殊处理，未开启自动修改为开启状态
                if ((n == 0) && ModeGroup[i].LevelStates[n] == 0)
                {
                    // The first level is forced to state 1 in memory only; the value reaches
                    // storage at the next SaveModeData.
                    ModeGroup[i].LevelStates[n] = 1;
                }
            }
        }
    }

    /// <summary>
    /// 保存模式数据
    /// </summary>
    public void SaveModeData()
    {
        // Each call rewrites every level key of every mode that has levels, not only the entry
        // that changed.
        for (int i = 0; i < ModeCount; i++)
        {
            if (ModeGroup[i].LevelCount > 0)
            {
                for (int n = 0; n < ModeGroup[i].LevelCount; n++)
                {
                    PlayerPrefs.SetInt("Mode" + i + "LevelStates" + n, ModeGroup[i].LevelStates[n]);
                    PlayerPrefs.SetInt("Mode" + i + "LevelStars" + n, ModeGroup[i].LevelStars[n]);
                }
            }
        }
    }

    /// <summary>
    /// 保存模式对应关卡的的状态（注意关卡的索引从1开始）
    /// </summary>
    /// <param name="level"></param>
    /// <param name="state"></param>
    public void SetModeLevel(EN_MODETYPE modeType, ObscuredInt level, ObscuredInt state)
    {
        // level is 1-based, so level 1 writes index 0; a level outside 1..LevelCount throws
        // IndexOutOfRangeException. The change is persisted at once.
        ModeGroup[(int)modeType].LevelStates[(int)level - 1] = state;
        SaveModeData();
    }

    /// <summary>
    /// 保存模式对应关卡的的星级（注意关卡的索引从1开始）
    /// </summary>
    /// <param name="level"></param>
    /// <param name="state"></param>
    public void SetModeStar(EN_MODETYPE modeType, ObscuredInt level, ObscuredInt count)
    {
        // Same indexing and immediate save as SetModeLevel, applied to the star counts.
        ModeGroup[(int)modeType].LevelStars[(int)level - 1] = count;
        SaveModeData();
    }

    #endregion
    #region 排行榜数据

    public RankData LoadRankData()
    {
        // Keys that were never saved give 0 for the numbers and an empty nickname.
        return new RankData
        {
            m_id = PlayerPrefs.GetInt("RankData_m_id"),
            m_weekScore = PlayerPrefs.GetInt("RankData_m_weekScore"),
            m_recodeScore = PlayerPrefs.GetInt("RankData_m_recodeScore"),
            m_nikeName = WWW.UnEscapeURL(PlayerPrefs.GetString("RankData_m_nikeName")),
            m_rank = PlayerPrefs.GetInt("RankData_m_rank")
        };
    }

    
    public void SaveRankData(RankData data)
    {
        PlayerPrefs.SetInt("RankData_m_id", data.m_id);
        PlayerPrefs.SetInt("RankData_m_weekScore", data.m_weekScore);
        PlayerPrefs.SetInt("RankData_m_recodeScore", data.m_recodeScore);
        // The nickname is URL-escaped so it is stored as a plain escaped string; LoadRankData
        // reverses this with UnEscapeURL.
        PlayerPrefs.SetString("RankData_m_nikeName", WWW.EscapeURL(data.m_nikeName));
        PlayerPrefs.SetInt("RankData_m_rank", data.m_rank);
    }


    /// <summary>
    /// count must be at least the number of stored strings, or filling the array throws; slots
    /// beyond the stored entries stay null. When nothing is stored, the result is an empty array
    /// whatever count is.
    /// </summary>
    public RankData[] LoadArrayRank(int count)
    {
        string[] strings = SaveUtilty.GetStringArray("EnemyRankData");
        RankData[] datas = null;
        if (strings.Length>0)
        {
            datas = new RankData[count];
            for (int i = 0; i < strings.Length ; i++)
            {
                datas[i] = new RankData();
                // Relies on RankData.ToString, used by SaveArrayRank, writing the fields
                // comma-separated in the order StringToData reads them.
                datas[i].StringToData(strings[i].Split(','));
            }
            return datas;
        }
        return new RankData[0];
    }

    public void SaveArrayRank(RankData[] datas)
    {
        string[] strings = new string[datas.Length];
        for (int i = 0; i < datas.Length; i++)
        {
            strings[i] = datas[i].ToString();
        }
        SaveUtilty.SetStringArray("EnemyRankData", strings);
    }

    #endregion
    #region 能量阶段

    public ST_POWERSTAGE[] LoadPowerStage()
    {
        // Stage IDs run from 1 to the config row count; array slot i holds stage i+1.
        int num = endless_reward.Instance().num();
        ST_POWERSTAGE[] powerStage = new ST_POWERSTAGE[num];
        for (int i = 1; i <= num; i++)
        {
            powerStage[i-1].m_id = i;
            powerStage[i-1].m_point = endless_reward.Instance().getIntById(i.ToString(), "points");
        }
        int[] tempStates = SaveUtilty.GetIntArray("PowerStages");
        int[] tempReward = SaveUtilty.GetIntArray("PowerStages_reward");
        // Falls back to generated defaults when either saved array is shorter than the config row
        // count, as on the first run or after rows are added.
        if (tempStates.Length < num || tempReward.Length < num)
        {
            //初始化奖励
            for (int i = 0; i < num; i++)
            {
                powerStage[i].m_state = PowerStageState.EN_Nonactivated;
                int reward1 = endless_reward.Instance().getIntById((i + 1).ToString(), "reward_ID1");
                if (reward1 == -1)
                {
                    powerStage[i].m_rewardID = -1;
                }
                else
                {
                    int reward2 = endless_reward.Instance().getIntById((i + 1).ToString(), "reward_ID2");
                    // Unity's int Random.Range excludes the maximum, so the +1 makes reward2
                    // reachable: 5 and 8 yield one of 5, 6, 7 or 8. The roll happens again on each
                    // load until SavePowerStage stores it.
                    powerStage[i].m_rewardID = UnityEngine.Random.Range(reward1, reward2+1);
                }
                // Saved values override the defaults for every index both arrays cover; only rows
                // beyond the saved data keep the fresh roll.
                if (i < tempStates.Length && i < tempReward.Length)
                {
                    powerStage[i].m_state = tempStates[i];
                    powerStage[i].m_rewardID = tempReward[i];
                }
            }
            return powerStage;
        }
        else
        {
            //一步一步加载
            for (int i = 0; i < num; i++)
            {
                powerStage[i].m_state = tempStates[i];
                powerStage[i].m_rewardID = tempReward[i];
            }
            return powerStage;
        }
    }

    public void SavePowerStage(ST_POWERSTAGE[] powerStage)
    {
        // States and rewards are stored as two parallel arrays, and the loaders pair them back up
        // by index.
        int[] states = new int[powerStage.Length];
        int[] rewards = new int[powerStage.Length];
        for (int i = 0; i < states.Length; i++)
        {
            states[i] = powerStage[i].m_state;
            rewards[i]=powerStage[i].m_rewardID;
        }
        SaveUtilty.SetIntArray("PowerStages",states);
        SaveUtilty.SetIntArray("PowerStages_reward", rewards);
    }

    #endregion
    #region 排行榜榜首
    public ST_RANKAWARD[] LoadRankAward()
    {
        int num = ranking_list.Instance().num();
        ST_RANKAWARD[] rankAward = new ST_RANKAWARD[num];
        for (int i = 1; i <= num; i++)
        {
            rankAward[i - 1].m_rank = i;
        }
        int[] rankStates = SaveUtilty.GetIntArray("RankAwards");
        int[] rankReward = SaveUtilty.GetIntArray("RankAwards_reward");
        // Same fallback rule as LoadPowerStage: defaults are generated when either saved array is
        // shorter than the ranking row count.
        if (rankStates.Length < num || rankReward.Length < num)
        {
            for (int i = 0; i < num; i++)
            {
                rankAward[i].m_state = RankAwardState.EN_Nonactivated;
                int reward1 = ranking_list.Instance().getIntById(rankAward[i].m_rank.ToString(), "reward_ID1");
                if (reward1 == -1)
                {
                    rankAward[i].m_rewardID = -1;
                    // A row whose reward_ID1 is -1 is marked invalid here, where power stages stay
                    // nonactivated.
                    rankAward[i].m_state = RankAwardState.EN_InValid;
                }
                else
                {
                    int reward2 = ranking_list.Instance().getIntById(rankAward[i].m_rank.ToString(), "reward_ID2");
                    rankAward[i].m_rewardID = UnityEngine.Random.Range(reward1, reward2 + 1);

                    // For rows without saved data, the first and fifth rows swap their rolled
                    // reward for a fixed ID when WeaponDataManager reports that the named gun is
                    // not owned.
                    if (i == 0&& WeaponDataManager.instance.IsNoHaveGunById(1306))
                    {
                        rankAward[i].m_rewardID = 10100;
                    }
                    else if (i == 4 && WeaponDataManager.instance.IsNoHaveGunById(1106))
                    {
                        rankAward[i].m_rewardID = 10500;
                    }
                }
                // Saved data wins for rows it covers, except that row 0's reward is replaced again
                // when the check on gun 1304 is true.
                if (i < rankStates.Length && i < rankReward.Length)
                {
                    rankAward[i].m_state = rankStates[i];
                    rankAward[i].m_rewardID = (i == 0 && WeaponDataManager.instance.IsNoHaveGunById(1304)) ? 10100 : rankReward[i];
                }
            }
            return rankAward;
        }
        else
        {
            for (int i = 0; i < num; i++)
            {
                rankAward[i].m_state = rankStates[i];
                rankAward[i].m_rewardID = rankReward[i];
                // On the saved path only row 0 is overridden, and this happens on every load;
                // storage changes only when SaveRankAward runs.
                if (i == 0)
                {
                    if (WeaponDataManager.instance.IsNoHaveGunById(1304))
                    {
                        rankAward[i].m_rewardID = 10100;
                    }
                }
               
            }
            return rankAward;
        }
    }
    public void SaveRankAward(ST_RANKAWARD[] rankAward)
    {
        int[] states = new int[rankAward.Length];
        int[] rewards = new int[rankAward.Length];
        for (int i = 0; i < states.Length; i++)
        {
            states[i] = rankAward[i].m_state;
            rewards[i] = rankAward[i].m_rewardID;
        }
        SaveUtilty.SetIntArray("RankAwards", states);
        SaveUtilty.SetIntArray("RankAwards_reward", rewards);
    }
    #endregion
    #region 联运首充礼包
    public void LoadFirstGift()
    {
        // Keys that were never saved read 0 for both values.
        CostMoney =  PlayerPrefs.GetFloat("FirstGift_CostMoney");
        GiftState = PlayerPrefs.GetInt("FirstGift_GiftState");
    }

    public void SetCostMoney(float money)
    {
        // Spending accumulates: 2.5 and then 3.5 gives 6.0, which reaches the threshold. A state
        // of 2 is never lowered, and the totals are saved at once.
        CostMoney = CostMoney + money;
        if (CostMoney >= 6 && GiftState != 2)
        {
            GiftState = 1;
        }
        SaveFirstGift();
    }

    public void SaveFirstGift()
    {
        PlayerPrefs.SetFloat("FirstGift_CostMoney", CostMoney);
        PlayerPrefs.SetInt("FirstGift_GiftState", GiftState); 
    }
    #endregion

    #region 每次游戏进入时

    //在线时间奖励
    public void LoadOnlineData()
    {
        // Threshold i-1 comes from config row i, so m_onlineCondition lines up with OnlineStates.
        m_onlineCondition = new float[online_time_reward.Instance().num()];
        for (int i = 1; i <= m_onlineCondition.Length;i++ )
        {
            m_onlineCondition[i - 1] = online_time_reward.Instance().getFloatById(i.ToString(), "online_time_seconds");
        }
        OnlineTime = PlayerPrefs.GetFloat("OnlineCountDownTime", 0);

        OnlineStates = new ObscuredInt[online_time_reward.Instance().num()];
        int lastOnlineCount = PlayerPrefs.GetInt("OnlineCount", 0);
        // When the number of reward rows differs from the count stored at the last load, the timer
        // restarts at 0 and every reward becomes UnBegin. Only the count is stored now; the states
        // and timer reach storage at the next SaveOnlineData.
        if (lastOnlineCount != online_time_reward.Instance().num())
        {
            //倒计时重新开始
            PlayerPrefs.SetInt("OnlineCount", online_time_reward.Instance().num());
            OnlineTime = 0;
            for (int i = 0; i < OnlineStates.Length; i++)
            {
                OnlineStates[i] = (int)EN_ACTIVITYSTATE.UnBegin;
            }
        }
        else
        {
            for (int i = 0; i < OnlineStates.Length; i++)
            {
                // States that were never saved read 0.
                OnlineStates[i] = PlayerPrefs.GetInt("OnlineStates_"+i, 0);
            }
        }
    }


    //保存在线时间奖励
    public void SaveOnlineData()
    {
        // Writes every state together with the timer, so one call persists the whole online-reward
        // state.
        for (int i = 0; i < OnlineStates.Length; i++)
        {
            PlayerPrefs.SetInt("OnlineStates_" + i, OnlineStates[i]);
        }
        PlayerPrefs.SetFloat("OnlineCountDownTime", OnlineTime);
    }

    public void SetOnlineStates(int index, int state)
    {
        // Writes only when the state actually changes, which avoids a full save on repeated calls.
        if (OnlineStates[index] != state)
        {
            OnlineStates[index] = state;
            SaveOnlineData();
        }
    }


    /// <summary>
    /// Walks the rewards in order. Each reward whose threshold has passed moves from Begin to
    /// CanGet, and the first one not yet reached moves from UnBegin to Begin, then the walk stops.
    /// With thresholds 60, 300 and 900 and OnlineTime 400, rewards 0 and 1 move from Begin to
    /// CanGet and reward 2 moves from UnBegin to Begin.
    /// </summary>
    public void CheckState()
    {
        //只要是奖励项没有被领取就会来检查状态
        for (int i = 0; i < m_onlineCondition.Length;i++ )
        {
            if (OnlineTime < m_onlineCondition[i])
            {
                //如果这一项是未解锁的
                if (OnlineStates[i] == (int)EN_ACTIVITYSTATE.UnBegin)
                {
                    SetOnlineStates(i, (int)EN_ACTIVITYSTATE.Begin);
                }
                //需要等待后面的才能解锁
                break;
            }
            else
            {
                // A reward reaches CanGet only from Begin, so an earlier call must have marked it
                // Begin first.
                if (OnlineStates[i] == (int)EN_ACTIVITYSTATE.Begin)
                {
                    SetOnlineStates(i, (int)EN_ACTIVITYSTATE.CanGet);
                }
            }
        }
    }

    public void ResetOnlineData()
    {
        for (int i = 0; i < OnlineStates.Length;i++ )
        {
            // Also restarts the timer and persists everything through SaveOnlineData.
            OnlineStates[i] = (int)EN_ACTIVITYSTATE.UnBegin;
        }
        OnlineTime = 0;
        SaveOnlineData();
    }

    /// <summary>
    /// 检查是否第一次购买钻石
    /// </summary>
    /// <returns></returns>
    public bool CheckFirstBuyDiamond()
    {
        return false;
    }

    /// <summary>
    /// 记录第一次购买钻石
    /// </summary>
    public void FirstBoughtDiamond()
    {
        PlayerPrefs.SetInt("FirstBuyDiamondState", 1);
    }
    #endregion

    #region 限购记录
    public SGood LoadSGoodById(int kindId)
    {
        SGood good = new SGood();
        good.m_id = kindId;
        // Keyed "SGoodsCount" plus the goods ID; items never bought read 0.
        good.m_count = PlayerPrefs.GetInt("SGoodsCount" + good.m_id, 0);
        return good;
    }

    public void RecodeBuyCount(SGood good, int addCount)
    {
        // Adds to the count on the passed object and persists that total right away under its ID
        // key.
        good.m_count = good.m_count + addCount;
        SaveSGood(good);
    }

    public void SaveSGood(SGood good)
    {
        PlayerPrefs.SetInt("SGoodsCount" + good.m_id, good.m_count);
    }
    #endregion
    public void SaveFirstGame(ObscuredInt _isFirstgame)
    {
        // The ObscuredInt is converted implicitly to a plain int for storage.
        PlayerPrefs.SetInt("Firstgame", _isFirstgame);
    }

    public ObscuredInt LoadFirstGame()
    {
        return PlayerPrefs.GetInt("Firstgame");
    }

    public void saveLuckBag()
    {
        // Stores LuckBagManager's current number; loadLuckBag pushes it back, and a missing key
        // gives 0.
        PlayerPrefs.SetInt("LuckBagNumber", LuckBagManager.getNumber());
    }

    public void loadLuckBag()
    {
        LuckBagManager.setNumber(PlayerPrefs.GetInt("LuckBagNumber"));
    }
    /// <summary>
    /// m_equipID must hold at least five entries; each slot gets its own key with the index as a
    /// suffix.
    /// </summary>
    public void SavePlayerData(GameDefine.P_RoleData _data)
    {
        PlayerPrefs.SetInt("PlayerData_m_curExp", _data.m_curExp);
        PlayerPrefs.SetInt("PlayerData_m_level", _data.m_level);
        PlayerPrefs.SetInt("PlayerData_m_roleID", _data.m_roleID);
        PlayerPrefs.SetInt("PlayerData_m_UniqueID", _data.m_UniqueID);
        PlayerPrefs.SetInt("PlayerData_m_equipID0", _data.m_equipID[0]);
        PlayerPrefs.SetInt("PlayerData_m_equipID1", _data.m_equipID[1]);
        PlayerPrefs.SetInt("PlayerData_m_equipID2", _data.m_equipID[2]);
        PlayerPrefs.SetInt("PlayerData_m_equipID3", _data.m_equipID[3]);
        PlayerPrefs.SetInt("PlayerData_m_equipID4", _data.m_equipID[4]);
    }

    public GameDefine.P_RoleData LoadPlayerData()
    {
        var data=new GameDefine.P_RoleData();
        // Allocates exactly five equipment slots to match the five keys that SavePlayerData
        // writes.
        data.m_equipID=new ObscuredInt[5];
        data.m_curExp = PlayerPrefs.GetInt("PlayerData_m_curExp");
        data.m_level = PlayerPrefs.GetInt("PlayerData_m_level");
        data.m_roleID = PlayerPrefs.GetInt("PlayerData_m_roleID");
        data.m_UniqueID = PlayerPrefs.GetInt("PlayerData_m_UniqueID");
        data.m_equipID[0] = PlayerPrefs.GetInt("PlayerData_m_equipID0");
        data.m_equipID[1] = PlayerPrefs.GetInt("PlayerData_m_equipID1");
        data.m_equipID[2] = PlayerPrefs.GetInt("PlayerData_m_equipID2");
        data.m_equipID[3] = PlayerPrefs.GetInt("PlayerData_m_equipID3");
        data.m_equipID[4] = PlayerPrefs.GetInt("PlayerData_m_equipID4");
        return data;
    }

    public void SaveWeaponData(GameDefine.P_WeaponData[] _data)
    {
        // The array must hold at least three entries; only the first three are stored.
        PlayerPrefs.SetInt("WeaponData_m_weaponID0", _data[0].m_weaponID);
        PlayerPrefs.SetInt("WeaponData_m_level0", _data[0].m_level);
        PlayerPrefs.SetInt("WeaponData_m_weaponID1", _data[1].m_weaponID);
        PlayerPrefs.SetInt("WeaponData_m_level1", _data[1].m_level);
        PlayerPrefs.SetInt("WeaponData_m_weaponID2", _data[2].m_weaponID);
        PlayerPrefs.SetInt("WeaponData_m_level2", _data[2].m_level);
    }

    public GameDefine.P_WeaponData[] LoadWeapondata()
    {
        var data = new GameDefine.P_WeaponData[3];
        data[0].m_weaponID = PlayerPrefs.GetInt("WeaponData_m_weaponID0");
        data[0].m_level = PlayerPrefs.GetInt("WeaponData_m_level0");
        data[1].m_weaponID = PlayerPrefs.GetInt("WeaponData_m_weaponID1");
        data[1].m_level = PlayerPrefs.GetInt("WeaponData_m_level1");
        data[2].m_weaponID = PlayerPrefs.GetInt("WeaponData_m_weaponID2");
        data[2].m_level = PlayerPrefs.GetInt("WeaponData_m_level2");
        return data;
    }

    public void SaveItemData(GameDefine.P_ItemData[] _data)
    {
        // Same three-slot layout as the weapon data; entries past index 2 are not saved.
        PlayerPrefs.SetInt("ItemData_m_itemID0", _data[0].m_itemID);
        PlayerPrefs.SetInt("ItemData_m_itemNum0", _data[0].m_itemNum);
        PlayerPrefs.SetInt("ItemData_m_itemID1", _data[1].m_itemID);
        PlayerPrefs.SetInt("ItemData_m_itemNum1", _data[1].m_itemNum);
        PlayerPrefs.SetInt("ItemData_m_itemID2", _data[2].m_itemID);
        PlayerPrefs.SetInt("ItemData_m_itemNum2", _data[2].m_itemNum);
    }
    public GameDefine.P_ItemData[] LoadItemData()
    {
        var data = new GameDefine.P_ItemData[3];
        data[0].m_itemID= PlayerPrefs.GetInt("ItemData_m_itemID0");
        data[0].m_itemNum = PlayerPrefs.GetInt("ItemData_m_itemNum0");
        data[1].m_itemID = PlayerPrefs.GetInt("ItemData_m_itemID1");
        data[1].m_itemNum = PlayerPrefs.GetInt("ItemData_m_itemNum1");
        data[2].m_itemID = PlayerPrefs.GetInt("ItemData_m_itemID2");
        data[2].m_itemNum = PlayerPrefs.GetInt("ItemData_m_itemNum2");
        return data;
    }

    public void SavePlayerInfo(GameDefine.P_PlayerInfo _data)
    {
        PlayerPrefs.SetInt("PlayerInfo_m_Diamonds", _data.m_Diamonds);
        PlayerPrefs.SetInt("PlayerInfo_m_GoldMoney", _data.m_GoldMoney);
        // Each flag is stored as 1 or 0, because PlayerPrefs has no bool type.
        if (_data.m_IsEffectclose)
        {
            PlayerPrefs.SetInt("PlayerInfo_m_IsEffectclose", 1);
        }
        else
        {
            PlayerPrefs.SetInt("PlayerInfo_m_IsEffectclose", 0);
        }
        if (_data.m_IsMusicClose)
        {
            PlayerPrefs.SetInt("PlayerInfo_m_IsMusicClose", 1);
        }
        else
        {
            PlayerPrefs.SetInt("PlayerInfo_m_IsMusicClose", 0);
        }
        if (_data.m_IsPopBuyUI)
        {
            PlayerPrefs.SetInt("PlayerInfo_m_IsPopBuyUI", 1);
        }
        else
        {
            PlayerPrefs.SetInt("PlayerInfo_m_IsPopBuyUI", 0);
        }
        PlayerPrefs.SetInt("PlayerInfo_m_TouchSen", _data.m_TouchSen);
    }

    public GameDefine.P_PlayerInfo LoadPlayerInfo()
    {
        var data = new GameDefine.P_PlayerInfo();
        data.m_Diamonds= PlayerPrefs.GetInt("PlayerInfo_m_Diamonds");
        data.m_GoldMoney = PlayerPrefs.GetInt("PlayerInfo_m_GoldMoney");
        data.m_TouchSen = PlayerPrefs.GetInt("PlayerInfo_m_TouchSen");
        // Only a stored 1 reads as true; missing keys read 0 and give false.
        if (PlayerPrefs.GetInt("PlayerInfo_m_IsEffectclose") == 1)
        {
            data.m_IsEffectclose = true;
        }
        else
        {
            data.m_IsEffectclose = false;
        }
        if (PlayerPrefs.GetInt("PlayerInfo_m_IsMusicClose") == 1)
        {
            data.m_IsMusicClose = true;
        }
        else
        {
            data.m_IsMusicClose = false;
        }
        if (PlayerPrefs.GetInt("PlayerInfo_m_IsPopBuyUI") == 1)
        {
            data.m_IsPopBuyUI = true;
        }
        else
        {
            data.m_IsPopBuyUI = false;
        }
        return data;
    }

    public void SaveGameData(GameDefine.P_GameData _data)
    {
        // Four counters, each stored under its own key; LoadGameData reads missing keys as 0.
        PlayerPrefs.SetInt("GameData_m_HeadShootNum", _data.m_HeadShootNum);
        PlayerPrefs.SetInt("GameData_m_KillNum", _data.m_KillNum);
        PlayerPrefs.SetInt("GameData_m_level_no_d", _data.m_level_no_d);
        PlayerPrefs.SetInt("GameData_m_level_no_s", _data.m_level_no_s);
    }

    public GameDefine.P_GameData LoadGameData()
    {
        return new GameDefine.P_GameData()
        {
            m_HeadShootNum = PlayerPrefs.GetInt("GameData_m_HeadShootNum"),
            m_KillNum = PlayerPrefs.GetInt("GameData_m_KillNum"),
            m_level_no_d = PlayerPrefs.GetInt("GameData_m_level_no_d"),
            m_level_no_s = PlayerPrefs.GetInt("GameData_m_level_no_s")
        };
    }

    /// <summary>
    /// 存储关卡状况
    /// </summary>
    public void saveLevelStatus(ObscuredInt level,ObscuredInt status)
    {
        // Loads the level data on first use; SetModeLevel then saves all modes.
        if (ModeGroup==null) { LoadModeData(); }
        SetModeLevel(EN_MODETYPE.E_Adventure, level, status);
    }
    /// <summary>
    /// 获取关卡状态数据
    /// </summary>
    /// <returns></returns>
    public int[] loadLevelStatus()
    {
        if (ModeGroup == null) { LoadModeData(); }
        // Returns the live array held in ModeGroup[0]; changes a caller makes to it alter
        // in-memory progress but are stored only when a save runs.
        return ModeGroup[0].LevelStates;
    }
    /// <summary>
    /// 获取普通模式最高关卡数据
    /// </summary>
    /// <returns></returns>
    public int getGeneralMaxLevel()
    {
        int level = 0;
        int[] level_Status = Instance.loadLevelStatus();
        // Scans indexes 39 down to 0 for the last nonzero state and returns it 1-based, so the
        // array needs at least 40 entries. If index 11 is the highest nonzero one, the result is
        // 12; if all are zero, it is 0.
        for (int i = 39; i >= 0; i--)
        {
            if (level_Status[i] != 0)
            {
                level = i + 1;
                break;
            }
        }
        return level;
    }
    /// <summary>
    /// 获取困难模式最高关卡数据
    /// </summary>
    /// <returns></returns>
    public int getDifficultMaxLevel()
    {
        int level = 0;
        int[] level_Status = Instance.loadLevelStatus();
        // Covers indexes 79 down to 40 and returns positions counted from index 40: a nonzero
        // index 45 gives 45 + 1 - 40 = 6. Needs at least 80 entries.
        for (int i = 79; i >= 40; i--)
        {
            if (level_Status[i] != 0)
            {
                level = i + 1 - 40;
                break;
            }
        }
        return level;
    }
    /// <summary>
    /// 获取当前最高关卡数据
    /// </summary>
    /// <returns></returns>
    public int GetMaxLevel()
    {
        int level = 0;
        // The upper range takes priority, and the general range is used only when nothing there is
        // set; the returned number does not say which range it came from.
        level = getDifficultMaxLevel();
        if (level == 0)
        {
            level = getGeneralMaxLevel();
        }
        return level;
    }
    /// <summary>
    /// 获取某一关卡的状态
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public ObscuredInt loadLevelStatusForLevel(ObscuredInt level)
    {
        if (ModeGroup == null) { LoadModeData(); }
        // level is 1-based, so level 1 reads index 0.
        return ModeGroup[0].LevelStates[level - 1];
    }
    /// <summary>
    ///  存储关卡星星数量
    /// </summary>
    /// <param name="level"></param>
    /// <param name="starCount"></param>
    public void saveLevelStar(ObscuredInt level,ObscuredInt starCount)
    {
        if (ModeGroup == null) { LoadModeData(); }
        SetModeStar(EN_MODETYPE.E_Adventure, level, starCount);
    }
    /// <summary>
    /// 获取关卡星星数量
    /// </summary>
    /// <returns></returns>
    public int[] loadLevelStar()
    {
        if (ModeGroup == null) { LoadModeData(); }
        return ModeGroup[0].LevelStars;
    }
    /// <summary>
    /// 获取某一关卡的星星数量
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int loadLevelStarForLevel(ObscuredInt level)
    {
        if (ModeGroup == null) { LoadModeData(); }
        // level is 1-based, as in loadLevelStatusForLevel.
        return ModeGroup[0].LevelStars[level - 1];
    }

    //主页上的Star总领奖
    public int GetAllStarCount()
    {
        int allStarNum = 0;
        int[] _levelStar = loadLevelStar();
        // Sums the first m_maxLevelCount star entries, 80 by default, from the live array of
        // ModeGroup[0].
        for (int i = 0; i < m_maxLevelCount; i++)
        {
            allStarNum += _levelStar[i];
        }
        return allStarNum;
    }

    int[] m_levelStatus = null;
    int[] m_levelStar = null;
    int[] m_itemNum = null;
    /// <summary>
    /// Caches the guide steps that loadGuide read last; saveGuide writes through this array.
    /// </summary>
    int[] m_guide = null;

    //保存引导
    public void saveGuide(ObscuredInt type,ObscuredInt guideStep)
    {
        // Fills the cache from storage on first use.
        if (m_guide == null) { loadGuide(type); }
        if (m_guide.Length == 0)
        {
            m_guide = loadLevelStatus();
        }
        // type is 1-based; with the default two-entry array, only types 1 and 2 are valid. The
        // whole array is persisted each time.
        m_guide[type - 1] = guideStep;
        SaveUtilty.SetIntArray("guideData", m_guide);
    }

    //读取引导
    public int loadGuide(ObscuredInt type)
    {
        // Rereads storage on every call and replaces the cached array.
        m_guide = SaveUtilty.GetIntArray("guideData");

        if (m_guide.Length == 0)
        {
            // When nothing is stored, seeds two steps set to 1 and saves them, so later reads find
            // the same defaults.
            m_guide = new int[2];
            for (int i = 0; i < 2; i++)
            {
                m_guide[i] = 1;
            }
            SaveUtilty.SetIntArray("guideData", m_guide);
        }

        return m_guide[type - 1];
    }

    public void ClearAllData()
    {
        // Deletes every PlayerPrefs key, including keys written by other systems. In-memory fields
        // such as ModeGroup, m_guide and OnlineStates are untouched, so a later save writes their
        // values back.
        PlayerPrefs.DeleteAll();
    }

    

    //读取武器
    public void loadWeaponData()
    {
        List<int> lst = new List<int>();
        for (int i = 0; i < wpnConfig.Instance().num(); i++)
        {
            String temp=wpnConfig.Instance().get(i,"wpn_ID");

            // Keeps only IDs of at most four characters; int.Parse throws on a short ID that is
            // not numeric.
            if (temp.Length<=4)
            {
                int ID = int.Parse(temp);
                lst.Add(ID);
            }
                
        }

        int cnt = lst.Count;

        WeaponDataManager.instance.m_parts=new WeaponDataManager.ST_SAVEPARTS[cnt];

        for (int i = 0; i < cnt; i++)
        {//设置变量
            // Each kept weapon gets WEAPONPARTALLNUM part entries, and its unit count is fixed at
            // 1.
            WeaponDataManager.instance.m_parts[i].m_count = WeaponDataManager.WEAPONPARTALLNUM;
            WeaponDataManager.instance.m_parts[i].m_weaponUniteCount = 1;
            WeaponDataManager.instance.m_parts[i].m_weaponUniteID = lst[i];
            WeaponDataManager.instance.m_parts[i].m_level=new ObscuredInt[WeaponDataManager.instance.m_parts[i].m_count];
            for (int j = 0; j < WeaponDataManager.instance.m_parts[i].m_count; j++)
            {
                // The key joins the ID, the unit count and the part index: ID 25, part 0 gives
                // "2510". The default level is ID*1000 + (part+1)*100 + 1, so 25*1000 + 100 + 1 =
                // 25101.
                WeaponDataManager.instance.m_parts[i].m_level[j] = PlayerPrefs.GetInt(
                    WeaponDataManager.instance.m_parts[i].m_weaponUniteID.ToString()
                    + WeaponDataManager.instance.m_parts[i].m_weaponUniteCount.ToString() + j.ToString(),
                    //初始化数值
                    WeaponDataManager.instance.m_parts[i].m_weaponUniteID * 1000 + (j + 1) * 100 + 1);
            }
        }

        //初始化枪
        WeaponDataManager.instance.loadWeaponData();
        //保存
        saveWeaponLevel();
        // Saving right after loading writes any default part levels and lock data to storage, so
        // later loads find stored values.
        saveWeaponLock();
    }

    //保存武器配件
    public void saveWeaponLevel()
    {
        //重置等级
        int[] weaponLevel = new int[WeaponDataManager.WEAPONALLNUM];

        // Each call overwrites "weaponLevel" with an all-zero array of WEAPONALLNUM entries.
        SaveUtilty.SetIntArray("weaponLevel", weaponLevel);
        
        //保存各配件
        for (int i = 0; i < WeaponDataManager.instance.m_parts.Length; i++)
        {
            for (int j = 0; j < WeaponDataManager.instance.m_parts[i].m_count;j++)
            {
                // Uses the same ID, unit count and part-index key format that loadWeaponData
                // reads.
                PlayerPrefs.SetInt(
                    WeaponDataManager.instance.m_parts[i].m_weaponUniteID.ToString()
                    + WeaponDataManager.instance.m_parts[i].m_weaponUniteCount.ToString()+j.ToString(),
                    WeaponDataManager.instance.m_parts[i].m_level[j]);
            }
            
        }
    }

    public void saveWeaponLock()
    {
        WeaponDataManager.instance.saveWeaponData();
    }

    public static void saveNewBiePresent()
    {
        bool isBuy = true;

        // bool.ToString writes "True", which loadNewBiePresent converts back to a bool.
        PlayerPrefs.SetString("isBuyNewbiePresent", isBuy.ToString());
    }

    public static bool loadNewBiePresent()
    {
        bool isBuy = false;
        // A missing key yields an empty string; splitting it gives one empty element, which reads
        // as false. Any other text that is not a boolean makes Convert.ToBoolean throw
        // FormatException.
        string[] isBuyStr = PlayerPrefs.GetString("isBuyNewbiePresent").Split('|');
        if (isBuyStr[0] == string.Empty)
        {
            isBuy = false;
        }
        else
        {
            isBuy = Convert.ToBoolean (isBuyStr[0]);
        }
        return isBuy;
    }

    public static void saveVIPPresent()
    {
        bool isBuy = true;

        PlayerPrefs.SetString("isBuyVip", isBuy.ToString());
        // Besides storing the flag, this also passes it to VipManage.
        VipManage.GetInstance().SetIsBuyVip(isBuy);
    }

    public static bool loadVIPPresent()
    {
        bool isBuy = false;
        string[] isBuyStr = PlayerPrefs.GetString("isBuyVip").Split('|');
        if (isBuyStr[0] == string.Empty)
        {
            isBuy = false;
        }
        else
        {
            isBuy = Convert.ToBoolean(isBuyStr[0]);
        }
        return isBuy;
    }

    public static void saveFailNum()
    {
        int num = 0;
        // The counter is stored as a decimal string and goes up by 1 on each call.
        num = loadFailNum();
        num++;
        PlayerPrefs.SetString("gameFailNum", num.ToString());
    }

    public static ObscuredInt loadFailNum()
    {
        // Same empty-string check as the present flags: a missing key reads as 0, and non-numeric
        // text makes Convert.ToInt32 throw.
        string[] failNum = PlayerPrefs.GetString("gameFailNum").Split('|');
        if (failNum[0] == string.Empty)
        {
            return 0;
        }
        return Convert.ToInt32(failNum[0]);
    }

    public static void saveSuccessNum()
    {
        int num = 0;
        num = loadSuccessNum();
        num++;
        PlayerPrefs.SetString("gameSuccessNum", num.ToString());
    }

    public static ObscuredInt loadSuccessNum()
    {
        string[] failNum = PlayerPrefs.GetString("gameSuccessNum").Split('|');
        if (failNum[0] == string.Empty)
        {
            return 0;
        }
        return Convert.ToInt32(failNum[0]);
    }

    public static void saveCommboNum(int maxComboCount)
    {
        int num = loadCommboNum();
        // Keeps only the highest combo ever reported; storage is written only when the new value
        // is larger.
        if (num < maxComboCount)
        {
            num = maxComboCount;
            PlayerPrefs.SetString("gameCommboNum", num.ToString());
        }
    }

    public static int loadCommboNum()
    {
        string[] failNum = PlayerPrefs.GetString("gameCommboNum").Split('|');
        if (failNum[0] == string.Empty)
        {
            return 0;
        }
        return Convert.ToInt32(failNum[0]);
    }
    /// <summary>
    /// 每天凌晨检查待领取的完成数据和进行中的数据，重置
    /// </summary>
    public void checkTodayDayOfYear()
    {
        
        // The variable named year holds the day of the year, 1 to 366. The stamp is Year*10000 +
        // DayOfYear, so day 45 of year Y gives Y*10000 + 45, and the next day gives one more.
        // Because days stay below 10000, stamps also rise across a new year.
        int year = (int)System.DateTime.Now.DayOfYear;
        int checkDayOfYear = year+System.DateTime.Now.Year*10000;
        int lastCheckDayOfYear = PlayerPrefs.GetInt("FPSnowdayOfYear");
        
        // The strict greater-than resets once per new day and not when the clock is set back; a
        // missing key reads 0, so the first call always resets.
        if (checkDayOfYear>lastCheckDayOfYear)
        {
            // The new stamp is stored before the daily data is cleared.
            PlayerPrefs.SetInt("FPSnowdayOfYear", checkDayOfYear);
            clearDailyData();
            MissionManager.Instance.ClearDailyAwardData();
            MissionManager.Instance.ClearDailyIstartData();
        }
    }
    /// <summary>
    /// 得到今天日期
    /// </summary>
    /// <returns></returns>
    public int getTodayDayOfYear()
    {
        // Returns the combined year-and-day stamp, not the plain day of the year.
        return PlayerPrefs.GetInt("FPSnowdayOfYear");
    }
    /// <summary>
    /// 获取每日数据根据类型
    /// </summary>
    /// <param name="type">GameDefine.DailyDataType</param>
    /// <returns></returns>
    public int loadDailyDataByType(GameDefine.DailyDataType type)
    {
        int result = 0;
        // Keyed "dailyData" plus the numeric value of type; missing entries read 0.
        result = PlayerPrefs.GetInt(string.Format("{0}{1}", "dailyData", ((int)type)));
        return result;
    }
    /// <summary>
    /// 保存每日数据根据类型
    /// </summary>
    /// <param name="type">GameDefine.DailyDataType</param>
    /// <param name="count">每日数据加count</param>
    public void addDailyDataByType(GameDefine.DailyDataType type, int count)
    {
        int result = loadDailyDataByType(type);
        result += count;
        PlayerPrefs.SetInt(string.Format("{0}{1}", "dailyData", ((int)type)), result);
    }
    /// <summary>
    /// 清空每日数据
    /// </summary>
    public void clearDailyData()
    {
        // Zeroes the keys for type values 1 through 8 only; other values keep their counts.
        for (int i = 1; i < 9; i++) {
            
            string sentence = string.Format("{0}{1}","dailyData",i);
            PlayerPrefs.SetInt(sentence, 0);
        }
    }

    public bool IsHaveCdKeyInDB(string curCdKey)
    {
        bool isHave = false;
        string[] cdkeyArray = SaveUtilty.GetStringArray("CdKeyArray");
        for (int i = 0; i < cdkeyArray.Length; i++)
        {
            // string.Equals does an exact, case-sensitive comparison, so keys that differ only in
            // case do not match.
            if (cdkeyArray[i].Equals(curCdKey))
            {
                isHave = true;
                break;
            }
        }
        return isHave;
    }

    /// <summary>
    /// Appends without checking for duplicates, so callers use IsHaveCdKeyInDB first to keep each
    /// key once.
    /// </summary>
    public void SaveCdKeyInDB(string curCdKey)
    {
        string[] cdkeyArray = SaveUtilty.GetStringArray("CdKeyArray");
        ObscuredInt length = cdkeyArray.Length;
        string[] saveArray = new string[length + 1];
        for (int i = 0; i < length; i++)
        {
            saveArray[i] = cdkeyArray[i];
        }
        saveArray[length] = curCdKey;
        SaveUtilty.SetStringArray("CdKeyArray", saveArray);
    }


    public void addWeaponUpNum(int num)
    {
        int result = loadWeaponUpNum();
        result += num;
        PlayerPrefs.SetInt("weaponUpNum", result);
    }

    public int loadWeaponUpNum()
    {
        int result = 0;
        result = PlayerPrefs.GetInt("weaponUpNum");
        return result;
    }
    
    public void addEquipUpNum(int num)
    {
        int result = loadEquipUpNum();
        result += num;
        PlayerPrefs.SetInt("equipUpNum", result);
    }

    /// <summary>
    /// Sets an absolute value, where addEquipUpNum adds to the stored one.
    /// </summary>
    public void SetEquipUpNum(int num)
    {
        int result = loadEquipUpNum();
        result = num;
        PlayerPrefs.SetInt("equipUpNum", result);
    }

    public int loadEquipUpNum()
    {
        int result = 0;
        result = PlayerPrefs.GetInt("equipUpNum");
        return result;
    }

    public void saveMissionAwardDataById(int id, bool isGet)
    {
        // Stored as 1 or 0 under "missionIsGet" plus the ID; only a stored 1 reads back as true.
        int set = isGet ? 1 : 0;
        PlayerPrefs.SetInt(string.Format("{0}{1}", "missionIsGet", id.ToString()), set);
    }

    public bool getMissionAwardDataById(int id)
    {
        int result = PlayerPrefs.GetInt(string.Format("{0}{1}", "missionIsGet", id.ToString()));
        bool isGet = result == 1 ? true : false;
        return isGet;
    }

    public void saveMissionIsStartById(int id, bool isStart)
    {
        int set = isStart ? 1 : 0;
        PlayerPrefs.SetInt(string.Format("{0}{1}", "missionIsStart", id.ToString()), set);
    }

    public bool getMissionIsStartById(int id)
    {
        int result = PlayerPrefs.GetInt(string.Format("{0}{1}", "missionIsStart", id.ToString()));
        bool IsStart = result == 1 ? true : false;
        return IsStart;
    }

    public void saveLastGetVipAwardDate(DateTime dateTime)
    {
        // Packs the date as Year*10000 + Month*100 + Day: month 7, day 9 adds 709, and the year
        // fills the higher digits.
        int saveTimeInt = dateTime.Year * 10000 + dateTime.Month * 100 + dateTime.Day;
        PlayerPrefs.SetInt("lastGetVipAwardDate", saveTimeInt);
    }

    public DateTime getLastGetVipAwardDate()
    {
        int timeIntString = PlayerPrefs.GetInt("lastGetVipAwardDate");
        DateTime result = new DateTime();
        if (timeIntString != 0)
        {
            // Unpacks the same layout: dividing by 10000 gives the year, the remainder divided by
            // 100 gives the month, and what is left is the day.
            int year = timeIntString / 10000;
            int month = (timeIntString - year * 10000) / 100;
            int day = timeIntString - year * 10000 - month * 100;
            result = new DateTime(year, month, day);
        }
        else
        {
            // A stored 0 means no date was ever saved; a fixed early date is returned, so any
            // later date compares as after it.
            result = new DateTime(1970, 1, 1);
        }
        return result;
    }
    /// <summary>
    /// 刷新无尽模式Max值
    /// </summary>
    /// <param name="setValue"></param>
    public void SaveMaxInfinite(int i)
    {
        // Keeps the larger of the new value and the stored maximum, so the stored value never goes
        // down.
        int maxInfinite = Mathf.Max(i, GetMaxInfinite());
        PlayerPrefs.SetInt("maxInfinite", maxInfinite);
    }

    /// <summary>
    /// 获得无尽模式最大值
    /// </summary>
    /// <returns></returns>
    public int GetMaxInfinite()
    {
        int saveMax = PlayerPrefs.GetInt("maxInfinite", 0);
        return saveMax;
    }

    public int GetPayTime()
    {
        int v = PlayerPrefs.GetInt("PayTime", 0);
        return v;
    }

    public void SavePayTime()
    {
        // Increments the stored count by 1 on each call; the first call stores 1.
        PlayerPrefs.SetInt("PayTime", GetPayTime() + 1);
    }

    public bool IsGuidSpecial(string id)
    {
        bool result = false;
        // Only an exact stored 1 counts as set; keys never written read 0.
        int value=PlayerPrefs.GetInt("SpecialGuid_" + id, 0);
        if (value ==1)
        {
            result = true;
        }
        return result;
    }

    public void SetGuidSpecial(string id)
    {
        PlayerPrefs.SetInt("SpecialGuid_" + id, 1);
    }

}
