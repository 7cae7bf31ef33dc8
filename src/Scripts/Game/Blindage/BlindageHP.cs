/*
 * Holds the maximum HP shared by the BlindageDamage children. On each NEWLEVEL global event it
 * reloads that value from the current level's row: player_blindageHP when the parent is named
 * barrier, enemy_blindageHP when it is named blindage, and otherwise the previous value is kept.
 * It then reactivates every child piece and refills it.
 */
using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 砖体生命值管理
/// </summary>
public class BlindageHP : MonoBehaviour
{
    [SerializeField]
    private float m_maxHp;
    
    public float MaxHp
    {
        get
        {
            return m_maxHp;
        }
        set
        {
            m_maxHp = value;
        } 
    }

    void Awake()
    {
        vp_GlobalEvent.Register(EventName.NEWLEVEL , ResetBlidage);
    }

    private void ResetBlidage()
    {
        string tempS = transform.parent.name;
        CSVReader reader = EnemyBornManager.Instance.GetLevelData();
        string id = EnemyBornManager.Instance.GetLevelId();

        if (tempS.Equals("barrier"))
        {
            m_maxHp = reader.getFloatById(id, "player_blindageHP");
        }
        else if (tempS.Equals("blindage"))
        {
            m_maxHp = reader.getFloatById(id, "enemy_blindageHP");
        }

        // Passing true includes inactive children, so pieces broken in the last level are found
        // and shown again.
        BlindageDamage[] arr = transform.GetComponentsInChildren<BlindageDamage>(true);
        for (int i = 0; i < arr.Length; ++i)
        {
            arr[i].gameObject.SetActive(true);
            arr[i].CurrentHp = m_maxHp;
            arr[i].MaxHp = m_maxHp;
        }
    }

    private void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.NEWLEVEL, ResetBlidage);
    }
}
