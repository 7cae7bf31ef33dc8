/*
 * Shows a chapter activity. Awake sets mode 1, finds the text fields and the Grid, and hides the
 * ChapterItem template kept inside it. Refresh writes the date range and description, then
 * replaces the grid rows with one clone per chapter, passing each the activity and its chapter
 * index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ActModeOne : UIActMode
{
    private Text m_timeText;        //活动开始结束时间

    private Text m_describeText;    //活动描述

    private Transform m_grid;       //章节列表

    private GameObject m_chapterPrefab;

    private List<UIChapterItem> m_chapterList = new List<UIChapterItem>();

    public override void Awake()
    {
        base.Awake();
        m_modeID = 1;

        m_timeText = m_trans.Find("TimeText").GetComponent<Text>();
        m_describeText = m_trans.Find("DescribeText").GetComponent<Text>();
        m_grid = m_trans.Find("ScrollRect/Grid");
        m_chapterPrefab = m_trans.Find("ScrollRect/Grid/ChapterItem").gameObject;
        m_chapterPrefab.SetActive(false);
    }

    //活动刷新 每章两个任务
    public void Refresh(UDAct act)
    {
        m_timeText.text = System.String.Format("{0:yyyy-MM-dd} - {1:yyyy-MM-dd}", System.Convert.ToDateTime(act.m_beginTime), System.Convert.ToDateTime(act.m_endTime));
        m_describeText.text = act.m_description;

        while (m_chapterList.Count > 0)
        {
            Destroy(m_chapterList[0].gameObject);
            m_chapterList.RemoveAt(0);
        }
        // Two tasks per chapter, by integer division: 6 tasks give 3 chapters, and 7 also give 3,
        // so an odd last task gets no row.
        for (int i = 0; i < act.m_mission.m_tasks.Length / 2; i++)
        {
            GameObject go = Instantiate(m_chapterPrefab);
            go.transform.SetParent(m_grid, false);
            go.SetActive(true);
            UIChapterItem item = go.GetComponent<UIChapterItem>();
            item.Refresh(act, i);
            m_chapterList.Add(item);
        }
    }
}
