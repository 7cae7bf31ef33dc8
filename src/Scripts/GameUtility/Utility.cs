/*
 * Adds a RandomObject extension that picks a random list element, or default(T) for a null or
 * empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Utility
{
    //随机取列表中的一项，空列表返回默认值
    public static T RandomObject<T>(this List<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }
        return list[Random.Range(0, list.Count)];
    }
}
