/*
 * Hosts an on-screen debug log and the game-over panel. The static Log method keeps recent lines
 * during play, and OnGUI draws them in red every frame. Lines queued in mWriteTxt are appended in
 * Update to outLog.txt under persistentDataPath. On the POPFAILBOARD event, the fail board prefab
 * is instantiated once under the Canvas child and sized to its anchors.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;


public class SceneUI : MonoBehaviour
{
    #region 各种调试数据
    private static List<string> mLines = new List<string>();
    public static void Log(params object[] objs)
    {
        string text = "";

        for (int i = 0; i < objs.Length; ++i)
        {
            // Arguments are joined with ", "; a null argument throws on ToString.
            if (i == 0) text += objs[i].ToString();
            else text += ", " + objs[i].ToString();
        }

        // Outside play mode the line is discarded.
        if (Application.isPlaying)
        {
            // Removal happens before Add and only when the count is over 20, so the list peaks at
            // 21 lines.
            if (mLines.Count > 20)
                mLines.RemoveAt(0);

            mLines.Add(text);
        }
    }
    private void OnGUI()
    {
        GUI.color = Color.red;
        for (int i = 0, imax = mLines.Count; i < imax; ++i)
        {
            GUILayout.Label(mLines[i]);
        }
    }
    #endregion


    private static List<string> mWriteTxt = new List<string>();


    private Transform m_canvas;
    private Transform m_trans;

    private GameObject m_go;

    //第一帧之前的调用
    private void Awake()
    {
        m_trans = this.transform;
        m_canvas = m_trans.Find("Canvas");
        vp_GlobalEvent.Register(EventName.POPFAILBOARD, EventShowFailBoard);

        m_go = null;
        outpath = Application.persistentDataPath + "/outLog.txt";
    }
    private void Update()
    {
        if (mWriteTxt.Count > 0)
        {
            // The loop iterates over a copy, so removing from mWriteTxt inside it is allowed. Each
            // line reopens the file in append mode with UTF-8.
            string[] KeyArray = mWriteTxt.ToArray();
            foreach (string key in KeyArray)
            {
                using (StreamWriter outfile = new StreamWriter(outpath, true, System.Text.Encoding.UTF8))
                {
                    outfile.WriteLine(key);
                }
                // Remove deletes the first equal string, so duplicate lines are each written and
                // removed once.
                mWriteTxt.Remove(key);
            }
        }
    }

    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        mWriteTxt.Add(logString);
        if (LogType.Error == type || LogType.Exception == type)
        {
            Log(logString);
            Log(stackTrace);
        }
    }

    private void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.POPFAILBOARD, EventShowFailBoard);
    }
    private string outpath;

    /// <summary>
    /// 显示游戏结束这
    /// </summary>
    private void EventShowFailBoard()
    {
        // The prefab is loaded on every event but only instantiated while no board exists, so
        // repeated events show one board.
        UnityEngine.Object o = Resources.Load("actor/common/resultFail");
        if (m_go == null)
        {
            m_go = (GameObject)GameObject.Instantiate(o);
            m_go.transform.SetParent(m_canvas);
            // The zero offsets below make the rect exactly match its anchor area.
            m_go.transform.localPosition = new Vector3(0, 0, -1000);
            m_go.transform.localEulerAngles = Vector3.zero;
            m_go.transform.localScale = Vector3.one;
            ((RectTransform)m_go.transform).offsetMin = Vector2.zero;
            ((RectTransform)m_go.transform).offsetMax = Vector2.zero;

            BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom); //不隐藏界面           
        }
    }
}
