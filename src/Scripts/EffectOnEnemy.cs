/*
 * Spawns each effect in EnemyEffectSheet.EnemyEffctSheet as an inactive, Id-named child carrying
 * an InviccibleEffect, and listens on its transform for ENEMY_EFFECT_INVICCIBLE. Each event writes
 * the given state onto the given enemy and shows the "wudi" effect only while that state is MOVE.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// 敌人特效
/// </summary>
internal class EffectOnEnemy : MonoBehaviour
{

    private IDictionary<string, GameObject> m_effect = new Dictionary<string, GameObject>();
    void Awake()
    {
        // Registered in Awake and removed in OnDestroy with the same target and handler.
        vp_TargetEvent<EnemyModel, int>.Register(transform, EventName.ENEMY_EFFECT_INVICCIBLE, SetInVicciBle);
    
        Init();
    }

    void OnDestroy()
    {
        vp_TargetEvent<EnemyModel, int>.Unregister(transform, EventName.ENEMY_EFFECT_INVICCIBLE, SetInVicciBle);
    }

    void Init()
    {
        IList<EnemyEffectItem> list = EnemyEffectSheet.EnemyEffctSheet;
        for (int i = 0; i < list.Count; i++)
        {
            
            GameObject gb = Instantiate(Resources.Load<UnityEngine.Object>(list[i].Path)) as GameObject;
            gb.AddComponent<InviccibleEffect>();
            gb.transform.SetParent(transform);
            gb.transform.name = list[i].Id;
            gb.transform.localPosition = Vector3.zero;
            gb.transform.localRotation = Quaternion.identity;
            gb.SetActive(false);
            m_effect.Add(list[i].Id, gb);
        }

    }

    bool SetEff(string id, bool ctl)
    {
        GameObject gb;
        bool isSucc = m_effect.TryGetValue(id, out gb);
        if (isSucc)
        {
            gb.SetActive(ctl);
            return true;
        }
        return false;
    }

    void SetInVicciBle(EnemyModel e, int State)
    {
        bool ctl = false;
        // The int is cast into the enemy's state whatever its value; any state other than MOVE
        // hides the effect.
        e.State = (EnemyModel.E_ENEMY_STATE)State;
        if (State == (int)EnemyModel.E_ENEMY_STATE.MOVE)
        {
            ctl = true;
        }
        SetEff("wudi", ctl);


    }
}
