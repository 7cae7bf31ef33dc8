/*
 * Caches one RuntimeAnimatorController per enemy type id. Each controller is an instantiated copy
 * of a Resources asset that Create picks by type. Init empties the cache and then fills it for
 * every value of EnemyModel.E_ENEMY_TYPE. GetAnimator returns the cached controller, or on a miss
 * it creates one and stores it. The single instance is created lazily on first access to Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AnimatorCommon
{
    /// <summary>
    /// Keys are enum values cast to int, and each value is the controller instantiated for that
    /// type.
    /// </summary>
    private Dictionary<int, RuntimeAnimatorController> m_animtorDict;


    /// <summary>
    /// The constructor is private, so Instance is the only way to reach the cache.
    /// </summary>
    private AnimatorCommon()
    {
        m_animtorDict = new Dictionary<int, RuntimeAnimatorController>();

    }

    public static AnimatorCommon Instance
    {

        get
        {
            if (m_instance == null)
            {
                m_instance = new AnimatorCommon();
            }
            return m_instance;
        }

    }

    public void Init()
    {
        // Dictionary.Add throws on a key that is already present, so the cache must be emptied
        // before it is refilled.
        Clear();
        Type tempType = typeof(EnemyModel.E_ENEMY_TYPE);
        foreach (int item in Enum.GetValues(tempType))
        {
            m_animtorDict.Add(item, Create(item));
        }
    }

    public void Clear()
    {
        m_animtorDict.Clear();
    }

    public RuntimeAnimatorController GetAnimator(int type)
    {
        RuntimeAnimatorController anim = null;
        // Any int is accepted. A type with no matching case falls to the default asset and is then
        // cached under that int, so later calls return the same copy.
        if (m_animtorDict.TryGetValue(type, out anim))
        {
            return anim;
        }
        anim = Create(type);
        m_animtorDict.Add(type, anim);
        return anim;
    }

    /// <summary>
    /// 实列化铠甲动画
    /// </summary>
    /// <param name="type">铠甲类型</param>
    /// <returns></returns>
    private RuntimeAnimatorController Create(int type)
    {
        string asset = string.Empty;

        // Several types share one asset: FLEEPEOPLE, SURRENDERPEOPLE and PEOPLE all load
        // enemy_people1. Each type still gets its own instantiated copy.
        switch ((EnemyModel.E_ENEMY_TYPE)type)
        {
            case EnemyModel.E_ENEMY_TYPE.BUST:
                asset = "enemy_bust";
                break;
            case EnemyModel.E_ENEMY_TYPE.FLEEPEOPLE:
                asset = "enemy_people1";
                break;
            case EnemyModel.E_ENEMY_TYPE.SURRENDERPEOPLE:
                asset = "enemy_people1";
                break;
            case EnemyModel.E_ENEMY_TYPE.PEOPLE:
                asset = "enemy_people1";
                break;
            case EnemyModel.E_ENEMY_TYPE.KIDNAP:
                asset = "enemy_kidnap";
                break;
            case EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY:
                asset = "enemy_escape";
                break;
            case EnemyModel.E_ENEMY_TYPE.ESCAPCOMMON:
                asset = "enemy_escape";
                break;
            case EnemyModel.E_ENEMY_TYPE.BOSSSHOOTER:
                asset = "Boss_Shooter";
                break;
            case EnemyModel.E_ENEMY_TYPE.KINGSHIELD:
                asset = "enemy_dunwang";
                break;
            case EnemyModel.E_ENEMY_TYPE.COWBOY:
                asset = "enemy_niuzai";
                break;
            case EnemyModel.E_ENEMY_TYPE.UAV:
                asset = "enemy_uav";
                break;
            case EnemyModel.E_ENEMY_TYPE.ZOMBIE_NF1:
            case EnemyModel.E_ENEMY_TYPE.ZOMBIE_THROW:
                asset = "enemy_zombie_nf1";
                break;
            case EnemyModel.E_ENEMY_TYPE.ZOMBIE_NM1:
                asset = "enemy_zombie_nm1";
                break;
            case EnemyModel.E_ENEMY_TYPE.ZOMBIE_BOMB:
                asset = "enemy_zombie_bomb";
                break;
            case EnemyModel.E_ENEMY_TYPE.ZOMBIE_SHEILD:
                asset = "enemy_zombie_sheild";
                break;
            case EnemyModel.E_ENEMY_TYPE.ZOMBIE_BOSS1:
                asset = "enemy_zombie_boss1";
                break;
            default:
                asset = "enemy_normal";
                break;
        }
        // Resources.Load returns null when no asset has that name, and Instantiate then throws.
        // The loaded asset must be a RuntimeAnimatorController, or the cast below throws.
        UnityEngine.Object obj = Resources.Load(asset);
        // Instantiating gives each cache entry its own copy rather than the shared loaded asset.
        obj = GameObject.Instantiate(obj);
        RuntimeAnimatorController runtimeAnimator = (RuntimeAnimatorController)obj;

        return runtimeAnimator;
    }

    private static AnimatorCommon m_instance = null;
}
