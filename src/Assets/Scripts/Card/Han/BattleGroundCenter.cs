/*
 * Tracks which scene point is the current battle-ground center and hands it out through a global
 * event. Awake caches every active GameObject whose name contains CenterPoint_ and registers the
 * handlers. GetCenter answers BATTLEGROUNDCENTER and loads level 1 first if no center is set.
 * NEWLEVEL reloads the center from the level table before telling listeners to rotate toward it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class BattleGroundCenter : MonoBehaviour
{
    /// <summary>
    /// Static and shared by all instances; each scan clears it.
    /// </summary>
    private static Dictionary<string, GameObject> m_CentersList = new Dictionary<string, GameObject>();
    private Transform m_TargetTransform;
    private GameObject m_TargetGameObject;
    //一种简单的累计字符串的方式。
    private StringBuilder m_CenterID;
    private Hashtable m_pointTables = new Hashtable();
    private void Awake()
    {
        vp_GlobalEventReturn<Transform>.Register(EventName.BATTLEGROUNDCENTER, GetCenter);
        vp_GlobalEvent.Register(EventName.NEWLEVEL, EventNextlevel);
        InitAllPoints();
    }

    private void OnDestroy()
    {
        vp_GlobalEventReturn<Transform>.Unregister(EventName.BATTLEGROUNDCENTER, GetCenter);
        vp_GlobalEvent.Unregister(EventName.NEWLEVEL, EventNextlevel);
    }
    private void Start()
    {
    }

    private Transform GetCenter()
    {
        if (m_TargetTransform == null)
        {
            ReloadBylevel(1f);
        }
        return m_TargetTransform;
    }

    /// <summary>
    ///刷怪点转变
    /// </summary>
    /// <param name="_level"></param>
    public void ReloadBylevel(float _level)
    {
        CSVReader data = EnemyBornManager.Instance.GetLevelData();
        // Looks up the row whose id is the level as text, so 3f becomes row 3; a value of 2 then
        // selects CenterPoint_2.
        float _value = data.getFloatById(_level.ToString(), "BattleGroundCenter");
        if (m_CenterID == null)
        {
            m_CenterID = new StringBuilder();
        }
        // Zero, negative or unmatched values leave the previous center in place.
        if (_value > 0)
        {
            m_CenterID.Remove(0, m_CenterID.Length);
            m_CenterID.AppendFormat("{0}{1}", "CenterPoint_", _value);
            if (m_pointTables.ContainsKey(m_CenterID.ToString()))
            {
                m_TargetGameObject = (GameObject)(m_pointTables[m_CenterID.ToString()]);
                if(m_TargetGameObject)
                {
                    m_TargetTransform = m_TargetGameObject.transform;
                }
            }
        }
    }
    private void EventNextlevel()
    {
        // Reloading first means ROTATETOCENTER listeners that ask for the center get the new
        // level's point; float.Parse throws on a non-numeric id.
        ReloadBylevel(float.Parse(EnemyBornManager.Instance.GetLevelId()));
        vp_GlobalEvent<int>.Send(EventName.ROTATETOCENTER,0);
    }

    /// <summary>
    /// 将地图怪物刷新的中心 存储在缓存中
    /// </summary>
    private void InitAllPoints()
    {
        GetObjectByContainStr("CenterPoint_");
    }



    /// <summary>
    /// 得到场景下 某个字符串包含的名称
    /// </summary>
    /// <param name="_str"></param>
    private void GetObjectByContainStr(string _str)
    {
        m_CentersList.Clear();
        // FindObjectsOfType returns only active objects, so inactive center points are not cached.
        UnityEngine.Object[] UnityObject = FindObjectsOfType(typeof(GameObject));
        for (int i = 0; i < UnityObject.Length; i++)
        {
            if (UnityObject[i].name.Contains(_str))
            {
                // Dictionary and Hashtable Add both throw if two matching objects share a name.
                m_CentersList.Add(UnityObject[i].name, (GameObject)UnityObject[i]);
                m_pointTables.Add(UnityObject[i].name, (GameObject)UnityObject[i]);
            }
        }
    }
}
