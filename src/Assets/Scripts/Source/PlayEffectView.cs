/*
 * Spawns a visual effect by id and later removes it. Each Play overload maps the id to a Resources
 * path through EnemyEffectSheet.EffectSheet, instantiates that prefab, and places it by its own
 * rule: from a transform, at a world pose, at a local pose under a parent, or facing a target. It
 * then passes detime, the static Destroy callback and the instance to TimerUtil.In.
 */
using UnityEngine;

class PlayEffectView
{
    public static void Play(string id, float detime, Transform trans, Quaternion rot)
    {
        string str;
        // An id absent from the sheet creates nothing and raises no error.
        var result = EnemyEffectSheet.EffectSheet.TryGetValue(id, out str);
        if (result)
        {
            var go = Object.Instantiate(Resources.Load(str)) as GameObject;
            go.transform.position = trans.position;
            go.transform.rotation = rot;
            go.transform.forward = trans.forward;

            TimerUtil.In(detime, Destroy, go);
        }
    }

    public static void Play(string id, float detime, Vector3 pos, Quaternion rot)
    {
        string str;
        var result = EnemyEffectSheet.EffectSheet.TryGetValue(id, out str);
        if (result)
        {
            var go = Object.Instantiate(Resources.Load(str)) as GameObject;
            go.transform.position = pos;
            go.transform.rotation = rot;

            TimerUtil.In(detime, Destroy, go);
        }
    }

    public static void Play(string id, float detime, Vector3 pos, Quaternion rot, Transform parent)
    {
        string str;
        var result = EnemyEffectSheet.EffectSheet.TryGetValue(id, out str);
        if (result)
        {
            var go = Object.Instantiate(Resources.Load(str)) as GameObject;
            // Parenting happens before the local pose is set, so pos and rot are read relative to
            // parent.
            go.transform.SetParent(parent);
            go.transform.localPosition = pos;
            go.transform.localRotation = rot;

            TimerUtil.In(detime, Destroy, go);
        }
    }

    public static void Play(string id, float detime, Vector3 position, Transform t)
    {
        string str;
        var result = EnemyEffectSheet.EffectSheet.TryGetValue(id, out str);
        if (result)
        {
            var go = Object.Instantiate(Resources.Load(str)) as GameObject;
            go.transform.position = position;
            // Orientation comes only from facing t's position, since no rotation is passed.
            go.transform.LookAt(t);

            TimerUtil.In(detime, Destroy, go);
        }
    }

    static void Destroy(object obj)
    {
        Object.Destroy(obj as GameObject);
    }
}
