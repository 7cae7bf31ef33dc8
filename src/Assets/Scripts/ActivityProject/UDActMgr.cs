/*
 * Keeps the activity and notice lists for timed events and the task progress of each open
 * activity. RequestAct parses the server JSON into the waiting lists. OpenAct then moves
 * activities inside their time window into the open list, builds their tasks from the
 * active_mission table, and restores progress from PlayerPrefs. ReadLocal instead rebuilds the
 * open list from PlayerPrefs alone. At play time StatisticsData adds progress, RefreshTaskState
 * promotes tasks, and SaveDate writes everything back under keys prefixed with the activity id.
 * Both opening paths also set the global drop and experience multipliers to the largest ratio
 * among open activities.
 */
using UnityEngine;
using System.Collections.Generic;
using BestHTTP;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// UD活动管理器
/// </summary>
public class UDActMgr
{
    /// <summary>
    /// Created on first use of Instance and shared by all callers.
    /// </summary>
    private static UDActMgr m_instance = null;

    //任务状态
    public enum State
    {
        k_uncomplete = 1,   //未完成
        k_canGet,           //完成未领取
        k_hadGot,           //完成已领取
    }

    /// <summary>
    /// 等待开启活动列表
    /// </summary>
    public List<UDAct> m_waitActList = new List<UDAct>();

    /// <summary>
    /// 已经开启活动列表
    /// </summary>
    public List<UDAct> m_openActList = new List<UDAct>();

    /// <summary>
    /// 等待开启公告列表
    /// </summary>
    public List<UDAct> m_waitNoticeList = new List<UDAct>();

    /// <summary>
    /// 已开启公告列表
    /// </summary>
    public List<UDAct> m_openNoticeList = new List<UDAct>();

    /// <summary>
    /// 获取管理类实例
    /// </summary>
    public static UDActMgr Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new UDActMgr();
            }
            return m_instance;
        }
    }

    public UDActMgr()
    {

    }

    /// <summary>
    /// 解析服务器Josn数据
    /// </summary>
    public void RequestAct(SimpleJSON.JSONNode Node)
    {
        // The open lists are emptied too, so nothing counts as open until OpenAct runs.
        m_waitActList.Clear();
        m_waitNoticeList.Clear();
        m_openActList.Clear();
        m_openNoticeList.Clear();

        for (int i = 0; i < Node.Count; i++)
        {
            UDAct act = new UDAct();
            act.m_id = Node[i]["active_ID"].AsInt;
            act.m_status = Node[i]["Status"].AsInt;
            act.m_classify = Node[i]["Classify"].AsInt;
            act.m_priority = Node[i]["Priority"].AsInt;
            act.m_name = Node[i]["Name"];
            act.m_mark = Node[i]["Mark"].AsInt;
            act.m_mode = Node[i]["Mode"].AsInt;
            act.m_title = Node[i]["Title"];
            act.m_description = Node[i]["Description"];

            // Each '&' in the description becomes a line break.
            act.m_description = act.m_description.Replace("&", "\n");

            act.m_pic = Node[i]["PictureID"];
            act.m_beginTime = Node[i]["StartTime"];
            act.m_endTime = Node[i]["Deadline"];
            act.m_tips = Node[i]["Tips"];
            act.m_dropRatio = Node[i]["DropRate"].AsFloat;
            act.m_expRatio = Node[i]["ExpRate"].AsFloat;
            // The reward count comes from row i of the local active table, not from the JSON, so
            // row order must match the JSON array order.
            act.m_rewardNum = active.Instance().getInt(i, "reward_nub");

            // Groups are read from fields Reward1..RewardN and stored under keys 1..N; for
            // example, with N = 2 the keys are 1 and 2.
            for (int j = 1; j <= act.m_rewardNum; j++)
            {
                SimpleJSON.JSONNode reward = SimpleJSON.JSONNode.Parse(Node[i]["Reward" + j.ToString()].ToString());
                List<GameDefine.ObjectInfo> temp = new List<GameDefine.ObjectInfo>();
                for (int k = 0; k < reward.Count; k++)
                {
                    GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
                    info.objectType = (GameDefine.EN_ObjectType)reward[k]["type"].AsInt;
                    info.objectId = reward[k]["ID"].AsInt;
                    info.objectNum = reward[k]["nub"].AsInt;
                    temp.Add(info);
                }
                act.m_rewards.Add(j, temp);
            }

            // Only status 1 is kept: classify 2 goes to activities, 3 to notices, and any other
            // value is dropped.
            if (act.m_status == 1)
            {
                if (act.m_classify == 2)
                {
                    //活动
                    m_waitActList.Add(act);
                }
                else if (act.m_classify == 3)
                {
                    //公告
                    m_waitNoticeList.Add(act);
                }
            }
        }
    }

    //活动是否开启时间
    public bool CanOpenAct(UDAct act)
    {
        System.DateTime beginDt = System.Convert.ToDateTime(act.m_beginTime);
        System.DateTime endDt = System.Convert.ToDateTime(act.m_endTime);
        // Open means begin <= now <= end, inclusive, using the device clock.
        return System.DateTime.Compare(beginDt, System.DateTime.Now) <= 0 && !(System.DateTime.Compare(System.DateTime.Now, endDt) > 0);
    }

    /// <summary>
    /// 活动开启
    /// </summary>
    public void OpenAct()
    {
        // Reset to 1, then raised to the largest ratio among opened activities; ratios such as 0.5
        // cannot pull them below 1. With ratios 1.5 and 2 the result is 2.
        GlobalData.m_expRatio = 1f;
        GlobalData.m_dropRatio = 1f;

        int actCount = m_waitActList.Count;
        for (int i = 0; i < actCount; i++)
        {
            UDAct act = m_waitActList[i];
            if (CanOpenAct(act))
            {
                // The chapter index defaults to 1 and the chapter time defaults to now when
                // nothing is saved.
                act.m_mission = new UDActMission();
                act.m_mission.m_tasks = GetConfig(act.m_mode);
                act.m_mission.m_taskCount = new ObscuredInt[act.m_mission.m_tasks.Length];
                act.m_mission.m_tasksStates = new ObscuredInt[act.m_mission.m_tasks.Length];

                act.m_mission.m_chapterIndex = PlayerPrefs.GetInt(act.m_id.ToString() + "chapterIndex", 1);

                GlobalData.m_dropRatio = GlobalData.m_dropRatio > act.m_dropRatio ? GlobalData.m_dropRatio : (ObscuredFloat)act.m_dropRatio;
                GlobalData.m_expRatio = GlobalData.m_expRatio > act.m_expRatio ? GlobalData.m_expRatio : (ObscuredFloat)act.m_expRatio;

                act.m_mission.m_chapterTime = System.Convert.ToDateTime(PlayerPrefs.GetString(act.m_id.ToString() + "chapterTime", System.DateTime.Now.ToString()));

                for (int j = 0; j < act.m_mission.m_taskCount.Length; j++)
                {
                    // readType 1 counts are recomputed from live game state on every open; other
                    // counts come from the saved value.
                    if (act.m_mission.m_tasks[j].m_readType == 1)
                    {
                        act.m_mission.m_taskCount[j] = ReadDefault(act.m_mission.m_tasks[j].m_readType, act.m_mission.m_tasks[j].m_cdtType);
                    }
                    else
                    {
                        // With nothing saved, the default is SpecialProcess's result, which is 0
                        // for types other than the two upgrade types.
                        act.m_mission.m_taskCount[j] = PlayerPrefs.GetInt(act.m_id.ToString() + "taskCount" + j.ToString(), SpecialProcess((EN_CDTYPE)act.m_mission.m_tasks[j].m_cdtType, act.m_mission.m_tasks[j].m_cdtCount));
                        // For the two upgrade types a non-zero SpecialProcess result replaces the
                        // value just read.
                        act.m_mission.m_taskCount[j] = WpnAndEquipProccess((EN_CDTYPE)act.m_mission.m_tasks[j].m_cdtType, act.m_mission.m_taskCount[j], act.m_mission.m_tasks[j].m_cdtCount);
                    }

                    // States default to 0, meaning uninitialized, until InitTaskState runs.
                    act.m_mission.m_tasksStates[j] = PlayerPrefs.GetInt(act.m_id.ToString() + "taskStates" + j.ToString(), 0);
                }

                // Appends without clearing; only RequestAct empties this list.
                m_openActList.Add(act);
            }
            else
            {
                // Activities outside the window still get a mission with zeroed counts and states,
                // but they are not opened or saved.
                act.m_mission = new UDActMission();
                act.m_mission.m_tasks = GetConfig(act.m_mode);
                act.m_mission.m_taskCount = new ObscuredInt[act.m_mission.m_tasks.Length];
                act.m_mission.m_tasksStates = new ObscuredInt[act.m_mission.m_tasks.Length];
            }
        }

        OpenNotice();

        // Only the open activity list is written.
        SaveDate();
    }

    /// <summary>
    /// 公告开启
    /// </summary>
    void OpenNotice()
    {
        // Appends to m_openNoticeList without clearing it, like OpenAct.
        int actCount = m_waitNoticeList.Count;
        for (int i = 0; i < actCount; i++)
        {
            UDAct act = m_waitNoticeList[i];
            if (CanOpenAct(act))
            {
                m_openNoticeList.Add(act);
            }
        }
    }


    /// <summary>
    /// 武器或者装备是否比传入值戴
    /// </summary>
    /// <returns></returns>
    public int WpnAndEquipProccess(EN_CDTYPE cdType, int defvalue, int requestCount)
    {
        // Returns defvalue unless this is an upgrade type and SpecialProcess gives a non-zero
        // result.
        if (cdType == EN_CDTYPE.UpgradeWeaponPart || cdType == EN_CDTYPE.UpgradeEquip)
        {
            int result = SpecialProcess(cdType, requestCount);
            if (result == 0)
            {
                return defvalue;
            }
            else
            {
                return result;
            }
        }
        else
        {
            return defvalue;
        }
    }

    /// <summary>
    /// 特殊处理
    /// </summary>
    /// <param name="cdType"></param>
    /// <param name="requestCount"></param>
    public int SpecialProcess(EN_CDTYPE cdType, int requestCount)
    {
        // Returns requestCount when the player's total upgrades are below it, and 0 otherwise or
        // for any other type. For example, with requestCount 5, a total of 3 gives 5 and a total
        // of 7 gives 0.
        int result = 0;
        switch (cdType)
        {
            case EN_CDTYPE.UpgradeWeaponPart:
                if (WeaponDataManager.instance.GetAllWeaponUpCount() < requestCount)
                {
                    result = requestCount;
                }
                break;
            case EN_CDTYPE.UpgradeEquip:
                if (EquipManager.Instance.GetAllEquipUpCount() < requestCount)
                {
                    result = requestCount;
                }
                break;
        }
        return result;
    }
    /// <summary>
    /// 读取本地保存开启活动
    /// </summary>
    public void ReadLocal()
    {
        // Replaces the list outright and reads the keys SaveDate wrote; the wait and notice lists
        // are left untouched.
        m_openActList = new List<UDAct>();
        int openActCount = PlayerPrefs.GetInt("ActivityCount", 0);

        GlobalData.m_expRatio = 1f;
        GlobalData.m_dropRatio = 1f;

        for (int i = 0; i < openActCount; i++)
        {
            UDAct act = new UDAct();
            act.m_id = PlayerPrefs.GetInt("ActivityCount" + i.ToString(), 0);
            act.m_mode = PlayerPrefs.GetInt("ActivityCountMode" + i.ToString(), 0);
            act.m_beginTime = PlayerPrefs.GetString(act.m_id.ToString() + "activityBeginTime", System.DateTime.Now.ToString());
            act.m_endTime = PlayerPrefs.GetString(act.m_id.ToString() + "activityEndTime", System.DateTime.Now.ToString());
            act.m_dropRatio = PlayerPrefs.GetFloat(act.m_id.ToString() + "dropRatio", 1f);
            act.m_expRatio = PlayerPrefs.GetFloat(act.m_id.ToString() + "expRatio", 1f);

            act.m_mission = new UDActMission();
            act.m_mission.m_tasks = GetConfig(act.m_mode);
            act.m_mission.m_taskCount = new ObscuredInt[act.m_mission.m_tasks.Length];
            act.m_mission.m_tasksStates = new ObscuredInt[act.m_mission.m_tasks.Length];

            act.m_mission.m_chapterIndex = PlayerPrefs.GetInt(act.m_id.ToString() + "chapterIndex", 1);

            act.m_mission.m_chapterTime = System.Convert.ToDateTime(PlayerPrefs.GetString(act.m_id.ToString() + "chapterTime", System.DateTime.Now.ToString()));

            for (int j = 0; j < act.m_mission.m_taskCount.Length; j++)
            {
                // Unlike OpenAct, a saved count wins here even for readType 1; ReadDefault is only
                // the fallback.
                act.m_mission.m_taskCount[j] = PlayerPrefs.GetInt(act.m_id.ToString() + "taskCount" + j.ToString(), ReadDefault(act.m_mission.m_tasks[j].m_readType, act.m_mission.m_tasks[j].m_cdtType));
                act.m_mission.m_tasksStates[j] = PlayerPrefs.GetInt(act.m_id.ToString() + "taskStates" + j.ToString(), 0);
            }

            // Every saved entry is rebuilt, but only those still inside their window are kept and
            // raise the multipliers.
            if (CanOpenAct(act))
            {
                GlobalData.m_dropRatio = GlobalData.m_dropRatio > act.m_dropRatio ? GlobalData.m_dropRatio : (ObscuredFloat)act.m_dropRatio;
                GlobalData.m_expRatio = GlobalData.m_expRatio > act.m_expRatio ? GlobalData.m_expRatio : (ObscuredFloat)act.m_expRatio;

                m_openActList.Add(act);
            }
        }
    }

    /// <summary>
    /// 默认值读取
    /// </summary>
    /// <param name="readType"></param>
    /// <param name="cdtType"></param>
    /// <returns></returns>
    public int ReadDefault(int readType, int cdtType)
    {
        // The result depends on cdtType alone. For 5 it is 1 if level 25 of mode group 0 is
        // unlocked. For 8 it is the player level. For 11 and 12 it is 1 if gun 1304 or gun 1205,
        // the ids the mode screens check, is owned. Anything else gives 0.
        switch (cdtType)
        {
            case 5:
                return SaveManager.Instance.ModeGroup[0].GetlevelIsUnlock(25) ? 1 : 0;
            case 8:
                return (int)PlayerDataManager.GetInstance().GetPlayerLevel();
            case 11:
                return !WeaponDataManager.instance.IsNoHaveGunById(1304) ? 1 : 0;
            case 12:
                return !WeaponDataManager.instance.IsNoHaveGunById(1205) ? 1 : 0;
            default:
                return 0;
        }
    }

    /// <summary>
    /// 获取活动配置参数
    /// </summary>
    /// <param name="actType"></param>
    /// <returns></returns>
    public ST_ACTTASK[] GetConfig(int actType)
    {
        // Collects the ids of rows whose active_mode equals actType, in table row order. The
        // position in this order is the task index j used in the saved keys.
        List<int> idList = new List<int>();

        for (int i = 0; i < active_mission.Instance().num(); i++)
        {
            if (active_mission.Instance().getInt(i, "active_mode") == actType)
            {
                idList.Add(active_mission.Instance().getInt(i, "id"));
            }
        }

        // Elements are written field by field in place; an unmatched mode yields an empty array.
        ST_ACTTASK[] array = new ST_ACTTASK[idList.Count];
        for (int i = 0; i < array.Length; i++)
        {
            array[i].m_chapter = active_mission.Instance().getIntById(idList[i].ToString(), "active_days");
            array[i].m_chapterCount = active_mission.Instance().getIntById(idList[i].ToString(), "active_mission_type");
            array[i].m_Desciption = active_mission.Instance().getById(idList[i].ToString(), "active_mission_describe");
            array[i].m_readType = active_mission.Instance().getIntById(idList[i].ToString(), "mission_complete_type");
            array[i].m_cdtType = active_mission.Instance().getIntById(idList[i].ToString(), "active_mission_complete");
            array[i].m_cdtCount = active_mission.Instance().getIntById(idList[i].ToString(), "active_mission_complete_number");
        }
        return array;
    }

    /// <summary>
    /// 任务开始时初始化状态
    /// </summary>
    public void InitTaskState()
    {
        for (int i = 0; i < m_openActList.Count; i++)
        {
            InitTaskStateByTye(m_openActList[i]);
        }
    }

    /// <summary>
    /// 根据模板类型初始化
    /// </summary>
    /// <param name="act"></param>
    public void InitTaskStateByTye(UDAct act)
    {
        // Only 0 and k_uncomplete are touched, so tasks in k_canGet or k_hadGot keep their state.
        int type = act.m_mode;
        switch (type)
        {
            case 1:
                for (int i = 0; i < act.m_mission.m_tasks.Length; i++)
                {
                    // In chapter 1, only that chapter's tasks are initialized right away.
                    if (act.m_mission.m_chapterIndex - 1 == 0)
                    {
                        if (act.m_mission.m_chapterIndex == act.m_mission.m_tasks[i].m_chapter)
                        {
                            if (act.m_mission.m_tasksStates[i] == 0 || act.m_mission.m_tasksStates[i] == (int)State.k_uncomplete)
                            {
                                act.m_mission.m_tasksStates[i] = (int)State.k_uncomplete;
                            }
                        }
                    }
                    else
                    {
                        // Later chapters wait for a new calendar day after m_chapterTime. For
                        // example, a chapter reached today keeps its tasks at 0 until tomorrow.
                        if (System.DateTime.Now.Date > act.m_mission.m_chapterTime.Date)
                        {
                            if (act.m_mission.m_chapterIndex == act.m_mission.m_tasks[i].m_chapter)
                            {
                                if (act.m_mission.m_tasksStates[i] == 0 || act.m_mission.m_tasksStates[i] == (int)State.k_uncomplete)
                                {
                                    act.m_mission.m_tasksStates[i] = (int)State.k_uncomplete;
                                }
                            }
                        }
                    }
                }
                break;
            default:
                for (int i = 0; i < act.m_mission.m_tasks.Length; i++)
                {
                    if (act.m_mission.m_tasksStates[i] == 0 || act.m_mission.m_tasksStates[i] == (int)State.k_uncomplete)
                    {
                        act.m_mission.m_tasksStates[i] = (int)State.k_uncomplete;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 刷新任务状态
    /// </summary>
    public void RefreshTaskState()
    {
        for (int i = 0; i < m_openActList.Count; i++)
        {
            RefreshTaskState(m_openActList[i].m_mission, m_openActList[i].m_mode);
        }
    }

    //刷新活动是否达成条件
    public void RefreshTaskState(UDActMission mission, int mode)
    {
        // Tasks still at 0 are never promoted, so InitTaskState must run before progress can make
        // them claimable.
        switch (mode)
        {
            case 1:
                int completeTask = 0;
                for (int i = 0; i < mission.m_tasks.Length; i++)
                {
                    // Mode 1 only looks at tasks of the current chapter.
                    if (mission.m_chapterIndex == mission.m_tasks[i].m_chapter)
                    {
                        if (mission.m_tasksStates[i] == (int)State.k_uncomplete)
                        {
                            if (mission.m_taskCount[i] >= mission.m_tasks[i].m_cdtCount)
                            {
                                mission.m_tasksStates[i] = (int)State.k_canGet;
                            }
                        }
                        if (mission.m_tasksStates[i] == (int)State.k_canGet)
                        {
                            completeTask++;
                        }
                    }
                }

                // Two claimable tasks advance the chapter at once, which is why CheckActTask looks
                // at chapterIndex - 1.
                if (completeTask >= 2)
                {
                    mission.m_chapterIndex++;
                    mission.m_chapterTime = System.DateTime.Now;
                }
                break;
            default:
                for (int i = 0; i < mission.m_tasks.Length; i++)
                {
                    if (mission.m_tasksStates[i] == (int)State.k_uncomplete)
                    {
                        if (mission.m_taskCount[i] >= mission.m_tasks[i].m_cdtCount)
                        {
                            mission.m_tasksStates[i] = (int)State.k_canGet;
                        }
                    }
                }
                break;
        }
    }



    /// <summary>
    /// 统计当前数据
    /// </summary>
    /// <param name="cdType"></param>
    /// <param name="data"></param>
    public void StatisticsData(EN_CDTYPE cdType, int data)
    {
        StatisticsData((int)cdType, data);
    }

    /// <summary>
    /// 统计当前数据
    /// </summary>
    /// <param name="cdType"></param>
    /// <param name="addData"></param>
    public void StatisticsData(int cdType, int addData)
    {
        // Applies the same data to every open activity's mission.
        for (int i = 0; i < m_openActList.Count; i++)
        {
            StatisticsData(m_openActList[i].m_mission, cdType, addData);
        }
    }

    //统计
    public void StatisticsData(UDActMission mission, int cdType, int addData)
    {
        // Only k_uncomplete tasks change. readType 2 accumulates and readType 1 takes the latest
        // value; for example, a count of 3 plus 2 gives 5 for type 2, but just 2 for type 1.
        for (int i = 0; i < mission.m_tasks.Length; i++)
        {
            if (mission.m_tasksStates[i] != (int)State.k_uncomplete)
            {
                continue;
            }
            if (mission.m_tasks[i].m_readType == 2 && mission.m_tasks[i].m_cdtType == cdType)
            {
                mission.m_taskCount[i] += addData;
            }
            else if (mission.m_tasks[i].m_readType == 1 && mission.m_tasks[i].m_cdtType == cdType)
            {
                mission.m_taskCount[i] = addData;
            }
        }

        // Runs for each mission, so one call through the int overload refreshes and saves
        // everything once per open activity.
        RefreshTaskState();
        SaveDate();
    }

    /// <summary>
    /// 内存数据保存
    /// </summary>
    public void SaveDate()
    {
        // "ActivityCount" holds the list length and "ActivityCount"+i holds the id at position i.
        // The other keys are the id followed by a suffix, so id 7, task 0 is stored as
        // "7taskCount0".
        PlayerPrefs.SetInt("ActivityCount", m_openActList.Count);

        for (int i = 0; i < m_openActList.Count; i++)
        {
            PlayerPrefs.SetInt("ActivityCount" + i.ToString(), m_openActList[i].m_id);
            PlayerPrefs.SetInt("ActivityCountMode" + i.ToString(), m_openActList[i].m_mode);

            PlayerPrefs.SetInt(m_openActList[i].m_id.ToString() + "chapterIndex", m_openActList[i].m_mission.m_chapterIndex);
            // Written with ToString and read back with Convert.ToDateTime, both in the current
            // culture.
            PlayerPrefs.SetString(m_openActList[i].m_id.ToString() + "chapterTime", m_openActList[i].m_mission.m_chapterTime.ToString());

            PlayerPrefs.SetString(m_openActList[i].m_id.ToString() + "activityBeginTime", m_openActList[i].m_beginTime);
            PlayerPrefs.SetString(m_openActList[i].m_id.ToString() + "activityEndTime", m_openActList[i].m_endTime);
            PlayerPrefs.SetFloat(m_openActList[i].m_id.ToString() + "dropRatio", m_openActList[i].m_dropRatio);
            PlayerPrefs.SetFloat(m_openActList[i].m_id.ToString() + "expRatio", m_openActList[i].m_expRatio);
            // Task index j follows GetConfig's row order.
            for (int j = 0; j < m_openActList[i].m_mission.m_taskCount.Length; j++)
            {
                PlayerPrefs.SetInt(m_openActList[i].m_id.ToString() + "taskCount" + j.ToString(), m_openActList[i].m_mission.m_taskCount[j]);
                PlayerPrefs.SetInt(m_openActList[i].m_id.ToString() + "taskStates" + j.ToString(), m_openActList[i].m_mission.m_tasksStates[j]);
            }
        }
    }

    /// <summary>
    /// 检查活动任务
    /// </summary>
    /// <param name="act"></param>
    /// <returns></returns>
    public static bool CheckActTask(int mode, UDAct act)
    {
        // Always false outside the time window.
        if (!Instance.CanOpenAct(act))
        {
            return false;
        }

        UDActMission mission = act.m_mission;
        // Switches on the mode argument, not act.m_mode.
        switch (mode)
        {
            case 1:
                int completeTask = 0;
                for (int i = 0; i < mission.m_tasks.Length; i++)
                {
                    // Checks the chapter just completed, since RefreshTaskState has already
                    // advanced the index.
                    if (mission.m_chapterIndex - 1 == mission.m_tasks[i].m_chapter)
                    {
                        if (mission.m_tasksStates[i] == (int)State.k_canGet)
                        {
                            completeTask++;
                        }
                    }
                }

                if (completeTask >= 2)
                {
                    return true;
                }
                break;
            // Mode 5 never reports a claimable task.
            case 5:
                return false;
            default:
                // For other modes, any single claimable task is enough.
                for (int i = 0; i < mission.m_tasks.Length; i++)
                {
                    if (mission.m_tasksStates[i] == (int)State.k_canGet)
                    {
                        mission.m_tasksStates[i] = (int)State.k_canGet;
                        return true;
                    }
                }
                break;
        }
        return false;
    }

   
}
