/*
 * Keeps hit decals and impact effects from piling up. Decals go into a first-in, first-out queue
 * capped at MAX_DECAL, while each effect is handed back to ResoucesLoading one second after it is
 * added.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 弹孔和命中特效：超过数量或时间后回收
/// </summary>
public class DecalManager
{
    private static DecalManager m_instance = new DecalManager();
    public static DecalManager Instance
    {
        get { return m_instance; }
    }

    private const int MAX_DECAL = 30;
    private Queue<GameObject> m_decals = new Queue<GameObject>();

    public void Add(GameObject decal)
    {
        m_decals.Enqueue(decal);
        // With 31 queued, the oldest is dequeued and removed, so at most 30 stay; one already
        // destroyed is dequeued but skipped.
        if (m_decals.Count > MAX_DECAL)
        {
            GameObject old = m_decals.Dequeue();
            if (old)
            {
                ResoucesLoading.Instance.Remove(old.transform);
            }
        }
    }

    public void AddEffect(GameObject effect)
    {
        TimerUtil.In(1f, Remove, effect.transform);
    }

    void Remove(object o)
    {
        Transform t = (Transform)o;
        if (t)
        {
            ResoucesLoading.Instance.Remove(t);
        }
    }

    public void Clear()
    {
        // Only forgets the queued decals; nothing is removed from the scene here.
        m_decals.Clear();
    }
}
