/*
 * Keeps one static dictionary from a caller-chosen key to a prefab Transform loaded with
 * Resources.Load. CreateOne must run for a key before Get can return it, and because the map is
 * static, Clear empties it for every caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefabCache
{
    private static PrefabCache m_instance = new PrefabCache();

    //预置缓存字典
    private static Dictionary<string, Transform> m_dicTree = new Dictionary<string, Transform>();

    private PrefabCache(){ }

    public static PrefabCache Instance
    {
        get
        {
            return m_instance;
        }
    }
    //根据key 获取Node
    public Transform Get(string key)
    {
        if (m_dicTree.ContainsKey(key))
        {
            return m_dicTree[key];
        }
        return null;
    }

    public void CreateOne(string namePath, string key)
    {
        if (!m_dicTree.ContainsKey(key))
        {
            Transform node = Resources.Load<Transform>(namePath);
			if(node == null)
			{
				LogSystem.Logger.LogError(namePath+" 找不到该预置");
			}
            // A failed load is still stored as null, so later CreateOne calls with the same key
            // skip loading and Get keeps returning null.
            m_dicTree.Add(key, node);
        }
    }

    /// <summary>
    /// 清除
    /// </summary>
    public void Clear()
    {
        m_dicTree.Clear();
    }
}
