/*
 * Maps a hit collider's GameObject to the GameObject that takes its damage, in one shared
 * dictionary. Add overwrites an earlier entry, and GetRoot falls back to the collider itself when
 * nothing is registered or the stored root is null or destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

//碰撞体 -> 受伤主体 缓存
public class ColliderCache
{
    public static readonly ColliderCache Instance = new ColliderCache();
    private Dictionary<GameObject, GameObject> m_roots = new Dictionary<GameObject, GameObject>();

    public void Add(GameObject collider, GameObject root)
    {
        m_roots[collider] = root;
    }

    //取受伤主体，没有登记的返回空
    public GameObject GetRootDamages(GameObject collider)
    {
        GameObject root;
        if (collider != null && m_roots.TryGetValue(collider, out root) && root != null)
        {
            return root;
        }
        return null;
    }

    public GameObject GetRoot(GameObject collider)
    {
        GameObject root = GetRootDamages(collider);
        return root != null ? root : collider;
    }

    public void Clear()
    {
        m_roots.Clear();
    }
}
