/*
 * Drives an enemy Animator through three int parameters: "states" for the base body state, and
 * "upstates" and "upstates2" for two upper-body tracks. Awake publishes the component as the
 * shared instance and fills m_timers, which maps upper-body status values to durations in seconds.
 * SetUpStates and SetUpStates2 write a parameter only when its value changes. For some one-shot
 * statuses they also start a coroutine that waits the mapped time and then sets the parameter back
 * to Empty. The string overloads of the checks ask the Animator which state is playing on a given
 * layer, instead of reading parameters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家动作变化
/// </summary>
public class AiUtil : MonoBehaviour
{
    /// <summary>
    /// Keys are EN_UpStatusEffect values: 4 GrenadeFire, 5 Light, 6 Heavy, 7 Aim, 8 Summon01, 9
    /// Summon02, 11 Stand, 12 Crouch, 13 StandReload, 14 CrouchReload.
    /// </summary>
    private Dictionary<int, float> m_timers;
    /// <summary>
    /// Set by Awake, so the last instance to wake wins, and Instance returns null before any
    /// instance has woken.
    /// </summary>
    private static AiUtil m_aiUtil;
    public enum EN_StatusEffect
    {
        Empty     = 0,
        Walk      = 1,
        Run       = 2,
        Rpg_Aimed = 3,
        Stand_Aimed = 4,
        Crouch_Aimed = 7,
        Idle = 13,
        Machi_Idle = 14
    }


    public enum EN_UpStatusEffect
    {
        Empty            = 0,
        Fire             = 2,
        GrenadeReady     = 3,
        GrenadeFire      = 4,
        Light            = 5,
        Heavy            = 6,
        Aim              = 7,
        Summon01         = 8,
        Summon02         = 9,
        Rpg_Aimed        = 10,
        Stand            = 11,
        Crouch           = 12,
        StandReload      = 13,
        CrouchReload = 14
    }

    /// <summary>
    /// Full "Layer.State" paths passed to IsName by the string overloads of the checks.
    /// </summary>
    public static readonly string S_IDLE              = "Base.Idle";
    public static readonly string S_WALK              = "Base.Walk";
    public static readonly string S_RUN               = "Base.Run";
    public static readonly string S_RPG_AIMED         = "Base.RpgAimed";
    public static readonly string S_CROUCH_AIMED      = "Base.CrouchAimed";
    public static readonly string S_STAND_AIMED       = "Base.StandingAimed";


    public static readonly string S_fire_gun_right2   = "DownMask.fire_gun_right2";
    public static readonly string S_aim_crouch_grenade_right3 = "DownMask.aim_crouch_grenade_right3";
    public static readonly string S_fire_grenade_right4 = "DownMask.fire_grenade_right4";
    public static readonly string S_light5            = "DownMask2.light5";
    public static readonly string S_heavy6            = "DownMask2.heavy6";
    public static readonly string S_RELOAD_1          = "DownMask.Reload1";
    public static readonly string S_Empty20           = "DownMask2.Empty0";
    public static readonly string S_Empty0            = "DownMask.Empty0";
    
    /// <summary>
    /// Names of the Animator int parameters that the Set and Is methods read and write.
    /// </summary>
    public static readonly string S_STATES            = "states";
    public static readonly string S_UPSTATES          = "upstates";
    public static readonly string S_UPSTATES2         = "upstates2";
    
    
    
    public static AiUtil Instance()
    {
        return m_aiUtil;    
    }

    void Awake()
    {
        m_aiUtil = this;
        // Guard so the table is filled only once, even if Awake runs again on this object.
        if (m_timers == null)
        {
            m_timers = new Dictionary<int, float>();
            m_timers.Add(7, 1f);
            m_timers.Add(5, 0.333f);
            m_timers.Add(6, 1.033f);
            m_timers.Add(4, 1f);
            m_timers.Add(8, 1f);
            m_timers.Add(9, 1.667f);
            m_timers.Add(11, 1f);
            m_timers.Add(12, 1f);
            m_timers.Add(14, 1.467f);
            m_timers.Add(13, 1.1f);
        }
    }


    /// <summary>
    /// 切换状态
    /// </summary>
    public void SetStates(Animator animator, EN_StatusEffect status)
    {
        int intStatus = (int) status;
        if (animator.GetInteger(S_STATES) != intStatus)
        {
            animator.SetInteger(S_STATES, intStatus);
        }
    }
    /// <summary>
    /// 状态判断
    /// </summary>
    public bool IsStatus(Animator animator, EN_StatusEffect status)
    {
        bool temp = false;
        int intStatus = (int)status;
        int current = animator.GetInteger(S_STATES);
        if (current == intStatus)
        {
            temp = true;
        }
        return temp;
    }

    public bool IsStatus(Animator animator, string status)
    {
        // True only when the Base layer's current state matches the full path, such as S_IDLE;
        // during a transition Unity still reports the source state here.
        return animator.GetCurrentAnimatorStateInfo((int) LayerIndex.Base).IsName(status);
    }

    #region 上半身2
    /// <summary>
    /// 上半身切换状态2
    /// </summary>
    public void SetUpStates2(Animator animator, EN_UpStatusEffect status)
    {
        int intStatus = (int)status;
        if (animator.GetInteger(S_UPSTATES2) != intStatus)
        {
            animator.SetInteger(S_UPSTATES2, intStatus);

            // Only these six one-shot statuses get an automatic return to Empty, and all of them
            // have entries in m_timers. Example: Heavy writes 6, and 1.033 s later the coroutine
            // writes 0.
            if  (
            (status == EN_UpStatusEffect.CrouchReload  ||
                status == EN_UpStatusEffect.StandReload ||
                status == EN_UpStatusEffect.Light       ||
                status == EN_UpStatusEffect.Heavy       ||
                status == EN_UpStatusEffect.Summon01    ||
                status == EN_UpStatusEffect.Summon02    ))
            {
                // StartCoroutine by name passes a single object, so the animator and status are
                // packed into an object array and unpacked in SetEmpty2.
                StartCoroutine("SetEmpty2", new object[] { animator, status });
            }
        }
    }

    IEnumerator SetEmpty2(object o)
    {
        object[] os = o as object[];
        Animator animator = os[0] as Animator;
        EN_UpStatusEffect status = (EN_UpStatusEffect)os[1];

        // Fires after the mapped time even if upstates2 has since changed to another status.
        // Setting Empty does not start a further timer.
        yield return new WaitForSeconds(m_timers[(int)status]);
        SetUpStates2(animator, EN_UpStatusEffect.Empty);
    }

    /// <summary>
    /// Throws KeyNotFoundException for statuses with no entry, such as Fire or Empty.
    /// </summary>
    public float GetTime(EN_UpStatusEffect status)
    {
        return m_timers[(int)status];
    }

    /// <summary>
    /// 上半身状态判断
    /// </summary>
    public bool IsUpStatus2(Animator animator, EN_UpStatusEffect status)
    {
        bool temp = false;
        int intStatus = (int)status;
        if (animator.GetInteger(S_UPSTATES2) == intStatus)
        {
            temp = true;
        }
        return temp;
    }

    /// <summary>
    /// 判断
    /// </summary>
    /// <returns></returns>
    public bool IsUpStatus2(Animator animator, string status)
    {
        // Same check as IsStatus(string), but on the layer that LayerIndex.Rpg names.
        return animator.GetCurrentAnimatorStateInfo((int)LayerIndex.Rpg).IsName(status);
    }
    #endregion

    #region 上半身

    /// <summary>
    /// 上半身切换状态
    /// </summary>
    public void SetUpStates(Animator animator, EN_UpStatusEffect status)
    {
        int intStatus = (int)status;
        if (animator.GetInteger(S_UPSTATES) != intStatus)
        {
            animator.SetInteger(S_UPSTATES, intStatus);

            // On this track only GrenadeFire is reset automatically, after the 1 s stored in
            // m_timers.
            if (status == EN_UpStatusEffect.GrenadeFire)
            {
                StartCoroutine("SetEmpty", new object[] {animator, status});
            }
        }
    }

    IEnumerator SetEmpty(object o)
    {
        object[] os = o as object[];
        Animator animator = os[0] as Animator;
        EN_UpStatusEffect status = (EN_UpStatusEffect)os[1];

        yield return new WaitForSeconds(m_timers[(int)status]);
        SetUpStates(animator, EN_UpStatusEffect.Empty);
    }

    /// <summary>
    /// 判断
    /// </summary>
    /// <returns></returns>
    public bool IsUpStatus(Animator animator, string status)
    {
        // Same name check, read from the layer that LayerIndex.UpLayer names.
        return animator.GetCurrentAnimatorStateInfo((int)LayerIndex.UpLayer).IsName(status);
    }

    /// <summary>
    /// 上半身状态判断
    /// </summary>
    public bool IsUpStatus(Animator animator, EN_UpStatusEffect status)
    {
        bool temp = false;
        int intStatus = (int)status;
        if (animator.GetInteger(S_UPSTATES) == intStatus)
        {
            temp = true;
        }
        return temp;
    }

    #endregion
}
