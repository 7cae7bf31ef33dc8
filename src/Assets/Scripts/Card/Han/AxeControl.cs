/*
 * Throws an axe in an arc to a point and deals area damage where it lands. ThrowAxe moves the root
 * straight to the target while a two-step sequence lifts and drops the first child. When that
 * sequence ends it calls CleanUp, which runs DoHit and returns the axe to ResoucesLoading.
 */
using DG.Tweening;
using UnityEngine;

internal class AxeControl : MonoBehaviour
{
    private float m_radius;

    private float m_damage;

    private Transform m_core;

    private PlayerData m_playerData;
    //抛物线的高
    private float lobHeight = 2f;
    //单程耗时
    private float lobTime = 5.0f;


    private void Awake()
    {
        m_core = base.gameObject.transform.GetChild(0);
    }

    public void ThrowAxe(Vector3 target, float radius, float damage, float time)
    {
        m_radius = radius;
        m_damage = damage;
        lobTime = time;
        AudioMusicManager.Play3DEffectByID("BOSS_dw_axe_fly", GetComponent<AudioSource>());
        //模拟抛物线
        DOTween.Sequence().Append(m_core.DOBlendableMoveBy(new Vector3(0, lobHeight, 0), lobTime / 2).SetEase(Ease.OutQuad)).Append(m_core.DOBlendableMoveBy(new Vector3(0, -lobHeight, 0), lobTime / 2).SetEase(Ease.InCubic)).OnComplete(CleanUp);

        // Runs linearly over the same time as the two halves of the arc, so the drop ends as the
        // root arrives; with time 2 the child rises 2 units in 1 s and falls back in the next.
        base.transform.DOMove(target, lobTime).SetEase(Ease.Linear);
    }
    private void CleanUp()
    {
        DoHit();
    }

    private void DoHit()
    {
        DamageInfo.DamageType damageType = DamageInfo.DamageType.EnemyAxe;
        // A bit mask holding only the Police layer.
        int layer = 1 << Layers.Police;
        DamageInfo damageInfo = new DamageInfo(this, damageType, base.transform, m_damage);
        BattleUtil.AttackOneScope(damageInfo, m_radius, layer);
        // Camera shake, sound and the boss UI effect run only when the attack hit something; the
        // axe is removed either way.
        if (damageInfo.Hit != null)
        {
            vp_GlobalEvent<int,Vector3>.Send(EventName.SHAKECAMERA, 2,base.transform.position);
            m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            AudioMusicManager.Play3DEffectByID("BOSS_dw_blade-2", m_playerData.GetComponent<AudioSource>());
            BattleUIManager.Instance.BossUIMgr.SetAxeEff();
        }
        ResoucesLoading.Instance.Remove(base.transform);
    }

}
