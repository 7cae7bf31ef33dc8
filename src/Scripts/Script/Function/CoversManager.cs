/*
 * Builds and walks an ordered list of stop points for a role that moves between scene covers.
 * AddSceneCovers caches the SceneCover children under the "barrier" object by tag and hides them
 * all. Then, for each id in the current level's player_move_point column, it derives a stop point
 * through AddSceneCover and shows that cover. Points are kept sorted by index. getNextItem steps
 * through them using curIndex and runDir, reversing direction at either end. The static instance
 * is set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Function : 遮挡物管理
/// </summary>
public class CoversManager : MonoBehaviour
{
    //the instance of the object
    static CoversManager m_instance;

    /// <summary>
    /// Stays null until a CoversManager has run Awake; if several exist, the last one to wake is
    /// the one returned.
    /// </summary>
    public static CoversManager Instance { get { return m_instance; } }

    /// <summary>
    /// One stop point: index fixes its place in the list, and targetPosition is where the role
    /// heads.
    /// </summary>
    public struct CoverPointEntry
    {
        public int index;
        public Vector3 targetPosition;
        public Transform targetTransform;
        public bool ShouldStop;
    }

    /// <summary>
    /// Covers keyed by their m_tag as a string, filled only on the first AddSceneCovers call.
    /// </summary>
    Hashtable m_barriers = new Hashtable();
    /// <summary>
    /// Stop points in ascending index order, except for entries AddEndItem places at the ends.
    /// </summary>
    List<CoverPointEntry> m_endPosList = new List<CoverPointEntry>();
    public int m_RoleID;

    protected Animator m_animator;

    public int runDir = 1;
    /// <summary>
    /// Setting this broadcasts ROLEACTIONDIR with the direction as a float and m_RoleID.
    /// getNextItem writes runDir directly, so its flips send no event.
    /// </summary>
    public int RunDir { get { return runDir; }set { runDir = value; vp_GlobalEvent<float,int>.Send(EventName.ROLEACTIONDIR,(float)runDir,m_RoleID); } }

    public int curIndex;

    void Awake()
    {
        m_instance = this;
        m_animator = GetComponent<Animator>();
    }
   
    //对场景编辑中的障碍物进行初始化读取
    public void AddSceneCovers()
    {
        // The cache is built once and later calls reuse it. Two covers with the same m_tag would
        // make Hashtable.Add throw.
        if(m_barriers.Count==0)
        {
            GameObject covers = GameObject.Find("barrier");

            SceneCover[] trans = covers.transform.GetComponentsInChildren<SceneCover>(true);

            for (int i = 0; i < trans.Length; i++)
            {
                m_barriers.Add(trans[i].m_tag + string.Empty, trans[i]);
            }

        }
        m_endPosList.Clear();

        foreach (DictionaryEntry de in m_barriers)
        {
            SceneCover od = (SceneCover)de.Value;
            // Every cached cover is hidden first, so only the covers this level lists end up
            // visible.
            od.gameObject.SetActive(false);
        }

        CSVReader xLevel = EnemyBornManager.Instance.GetLevelData();
        string curId = EnemyBornManager.Instance.GetLevelId();
        string[] trans_enemy = xLevel.getArrayById(curId, "player_move_point");
        for (int k = 0; k < trans_enemy.Length; k++)
        {
            string enemyPoint = trans_enemy[k];
            // Each id must match a cached tag, because a Hashtable returns null for an unknown
            // key.
            SceneCover od = (SceneCover)m_barriers[enemyPoint];

            // The position in the column becomes the point's index, so stop points follow the
            // column order.
            AddSceneCover(k, od.transform);
            
            od.gameObject.SetActive(true);
        }
    }
  
    /// <summary>
    ///  用于对添加的障碍物进行坐标解构
    /// </summary>
    /// <param name="_transform"></param>
    public virtual void AddSceneCover(int _value, Transform _transform)
    {
        CoverPointEntry entry = new CoverPointEntry();


        entry.index = _value;
        // The point sits three quarters of the cover's z scale ahead along its forward axis:
        // localScale.z of 4 puts it 3 units in front.
        entry.targetPosition = _transform.position + _transform.forward * 1f * _transform.localScale.z/4*3;
        
        // Height is copied from the animated role so the target stays on its current plane.
        entry.targetPosition.y = m_animator.transform.position.y;
        entry.ShouldStop = true;
        entry.targetTransform = _transform;
        AddByTag(entry);

    }
    
    #region 这一部分用于动态添加

    /// <summary>
    /// 当需要动态添加障碍物的时候调用此函数
    /// </summary>
    /// <param name="_value"></param>
    public void AddByTag(CoverPointEntry _value)
    {
        // Insertion keeps the list sorted: indices 0,2 plus an entry with index 1 become 0,1,2. An
        // entry whose index is already present is dropped.
        if (m_endPosList.Count > 0)
        {
            for (int i = 0; i < m_endPosList.Count; i++)
            {
                if (m_endPosList[i].index > _value.index)
                {
                    m_endPosList.Insert(i, _value);
                    return;
                }
                else if (m_endPosList[i].index == _value.index)
                {
                    return;
                }
                else
                    continue;
            }
            m_endPosList.Add(_value);
        }
        else
        {
            m_endPosList.Add(_value);
        }
    }

    /// <summary>
    /// 添加一个障碍物段
    /// </summary>
    /// <param name="_value"></param>
    public void AddEndItem(CoverPointEntry _value)
    {
        // The same entry goes at both the start and the end, so the count grows by two and sorted
        // order no longer holds at the ends.
        m_endPosList.Insert(0, _value);
        m_endPosList.Add(_value);
    }

    /// <summary>
    /// 删除一个障碍物段
    /// </summary>
    public void DeleteEndItem(int _index)
    {
        m_endPosList.RemoveAt(_index);
    }

    /// <summary>
    /// 移除所有障碍物段
    /// </summary>
    public void RemoveAllEndItem()
    {
        m_endPosList.RemoveRange(0, m_endPosList.Count);

    }
    #endregion

    /// <summary>
    /// 获取当前坐标点
    /// </summary>
    /// <returns></returns>
    public CoverPointEntry getCurItem()
    {

        // curIndex must be a valid position, so this throws when the list is empty.
        return m_endPosList[curIndex];
    }
    
    /// <summary>
    /// 获取障碍物段
    /// </summary>
    /// <returns></returns>
    public int GetPosListCount()
    {
        return m_endPosList.Count;
    }
    public CoverPointEntry getItemByIndex(int _index)
    {
        return m_endPosList[_index];
    }


    /// <summary>
    /// 获取下一个坐标点
    /// </summary>
    /// <param name="_dir"></param>
    /// <param name="_index"></param>
    /// <returns></returns>
    public CoverPointEntry getNextItem(int _dir, int _index)
    {
        // Stores the caller's direction and index so the next call continues from the returned
        // point.
        runDir = _dir ;
        curIndex = _index;
        if (runDir == 1)
        {
            // At the last point the direction flips and the index steps back one: with 3 points,
            // dir 1 and index 2 give index 1 and runDir -1. With one point, Mathf.Max keeps the
            // index at 0.
            if (curIndex + 1 > m_endPosList.Count - 1)
            {
                runDir *= -1;
                curIndex = Mathf.Max(curIndex - 1, 0);
                return m_endPosList[curIndex];
            }
            else
            {
                curIndex++;
                return m_endPosList[curIndex];
            }
        }
        else
        {
            // Mirror case at the first point: dir -1 and index 0 give index 1 and runDir 1,
            // clamped to the last valid index.
            if (curIndex - 1 < 0)
            {
                runDir *= -1;
                curIndex = Mathf.Min(curIndex + 1, m_endPosList.Count - 1);
                return m_endPosList[curIndex];
            }
            else
            {
                curIndex--;
                return m_endPosList[curIndex];
            }

        }

    }


}
