/*
 * Plain data for one activity: UDAct carries its display text, begin and end time strings, mode,
 * badge mark and rewards, and UDActMission carries its task list with parallel per-task count and
 * state arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UDActMission
{
    public int m_gotoType;
    public ST_ACTTASK[] m_tasks;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] m_taskCount;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] m_tasksStates; //未开始 OR 未完成 OR 完成未领取 OR 完成已领取
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_chapterIndex; //关卡索引
    public DateTime m_chapterTime; //领取第一关任务时间
}

public class UDAct
{
    public int m_id;
    public int m_status;
    public int m_classify;
    public int m_priority;
    public int m_mode;
    public int m_mark;
    public string m_beginTime;
    public string m_endTime;
    public string m_description;
    public string m_tips;
    public string m_title;
    public string m_name;
    public string m_pic;
    public int m_rewardNum;
    public float m_expRatio;
    public float m_dropRatio;
    public UDActMission m_mission;
    /// <summary>
    /// Keyed from 1 by row: UIChapterItem reads the rewards of row index i under key i + 1.
    /// </summary>
    public Dictionary<int, List<GameDefine.ObjectInfo>> m_rewards = new Dictionary<int, List<GameDefine.ObjectInfo>>();
}
