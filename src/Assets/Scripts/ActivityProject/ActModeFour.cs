/*
 * Shows a task-list activity. Awake sets mode 4, finds the text fields and the Grid, and hides the
 * TaskItem template that sits inside the grid. Refresh writes the date range, tips and
 * description, then rebuilds the grid with one cloned row per task, passing each row the activity
 * and its task index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ActModeFour : UIActMode
{
    private Text m_timeText;        //活动开始结束时间

    private Text m_describeText;    //活动描述

    private Text m_tipText;         //活动tips

    private Transform m_grid;       //任务列表

    private GameObject m_taskPrefab;

    private List<UITaskItem> m_taskList = new List<UITaskItem>();

    public override void Awake()
    {
        base.Awake();
        m_modeID = 4;

        m_timeText = m_trans.Find("TimeText").GetComponent<Text>();
        m_describeText = m_trans.Find("DescribeText").GetComponent<Text>();
        m_tipText = m_trans.Find("TipsText").GetComponent<Text>();
        m_grid = m_trans.Find("ScrollRect/Grid");
        m_taskPrefab = m_trans.Find("ScrollRect/Grid/TaskItem").gameObject;
        m_taskPrefab.SetActive(false);
    }

    //活动刷新 每个任务一条
    public void Refresh(UDAct act)
    {
        m_timeText.text = System.String.Format("{0:yyyy-MM-dd} - {1:yyyy-MM-dd}", System.Convert.ToDateTime(act.m_beginTime), System.Convert.ToDateTime(act.m_endTime));
        m_tipText.text = act.m_tips;
        m_describeText.text = act.m_description;

        // Drops the rows from the previous Refresh so repeated calls don't pile up; Destroy
        // removes the objects at the end of the frame, but the list is emptied at once.
        while (m_taskList.Count > 0)
        {
            Destroy(m_taskList[0].gameObject);
            m_taskList.RemoveAt(0);
        }
        for (int i = 0; i < act.m_mission.m_tasks.Length; i++)
        {
            GameObject go = Instantiate(m_taskPrefab);
            go.transform.SetParent(m_grid, false);
            go.SetActive(true);
            UITaskItem item = go.GetComponent<UITaskItem>();
            item.Refresh(act, i);
            m_taskList.Add(item);
        }
    }
}
