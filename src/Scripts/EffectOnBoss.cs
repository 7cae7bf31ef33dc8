/*
 * Spawns every boss effect listed in EnemyEffectSheet.BossEffctSheet as an inactive child at the
 * local origin, keyed by its Id, and turns these effects on and off by id. The warning is shown,
 * aimed, and hidden again after 2 s through TimerUtil.In. PlayEffect shows any id for a given
 * time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 敌人特效
/// </summary>
internal class EffectOnBoss : MonoBehaviour {

    private IDictionary<string, GameObject> m_effect = new Dictionary<string, GameObject>();

    void Awake()
    { 
        Init();

    }
    void Init()
    {
        IList<EnemyEffectItem> list = EnemyEffectSheet.BossEffctSheet;
        for(int i = 0;i<list.Count;i++)
        {
            GameObject gb = Instantiate(Resources.Load<UnityEngine.Object>(list[i].Path)) as GameObject;
            gb.transform.SetParent(transform);
            gb.transform.localPosition = Vector3.zero;
            gb.transform.localRotation = Quaternion.identity;
            gb.SetActive(false);
            // Two items with the same Id would make Add throw during Awake.
            m_effect.Add(list[i].Id, gb);
        }
    }

    bool SetEff(string id, bool ctl)
    { 
        GameObject gb;
        // Returns false for an unknown id, so callers can skip follow-up work such as aiming or
        // scheduling a hide.
        bool isSucc = m_effect.TryGetValue(id,out gb);
        if (isSucc)
        { 
            gb.SetActive(ctl);
            return true;
        }
     return false;
    }

    GameObject GetEff(string id)
    {
        GameObject gb;
        m_effect.TryGetValue(id, out gb);
        return gb;
    }

    public void EnterWarn(Transform target)
    {
        if (SetEff("warn", true))
        {
            GameObject warn = GetEff("warn");
            warn.transform.LookAt(target);
            TimerUtil.In(2f, DestroyWarn);
        }
    }


    public void ShowWarn(Vector3 direction)
    {
        if (SetEff("warn", true))
        {
            GameObject warn = GetEff("warn");
            // LookAt with a Vector3 treats the value as a world position to face, not as a
            // direction.
            warn.transform.LookAt(direction);
            TimerUtil.In(2f, DestroyWarn);

        }
    }

    void DestroyWarn()
    {
        SetEff("warn",false);
    }

    public void PlayEffect(string id, float detime)
    {
        if (SetEff(id, true))
        {
            // The id is passed as the callback argument, so DeEffect knows which effect to hide.
            TimerUtil.In(detime, DeEffect, id);
        }
    }

    void DeEffect(object obj)
    {
        string id = obj.ToString();
        SetEff(id, false);
    }
	
}
