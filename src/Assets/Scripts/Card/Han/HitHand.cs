/*
 * Shows floating damage numbers and hit reactions for an enemy, and feeds its health to the boss
 * bar. PLAYERHITENEMY on this GameObject spawns a text prefab near the hit point and tints it by
 * hit type. The text drifts sideways while fading in and out, and is removed after 1 second.
 * CHANGEENEMYHP updates the boss UI for three boss types.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HitHand : MonoBehaviour
{
    /// <summary>
    /// Left at 0; with ORANGE 1 and RED 2 these are the hit-type codes passed as iscrit.
    /// </summary>
    private int WHITE;
    private int ORANGE = 1;
    private int RED = 2;
    private EnemyModel m_model;
    private Transform m_joyRoot;

    public HitHand()
    {
    }

    private void Awake()
    {
        m_model = base.GetComponent<EnemyModel>();
        vp_TargetEvent<int, float, Vector3>.Register(base.gameObject, EventName.PLAYERHITENEMY, Hit);
        vp_TargetEvent<float>.Register(base.gameObject, EventName.CHANGEENEMYHP, ChangeHp);
    }

    private void ChangeHp(float hp)
    {
        if (m_model.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.KINGSHIELD || m_model.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.BOSSSHOOTER || m_model.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.COWBOY)
        {
            BattleUIManager.Instance.BossUIMgr.KingBlood.Cur = hp;
        }
    }

    private void Hit(int iscrit, float damageF, Vector3 target)
    {
        ShowEnemyBlood(iscrit, damageF, target);
        BehaviorUtil.HitHand(m_model, iscrit);
    }

    private void ShowEnemyBlood(int type, float damage, Vector3 target)
    {
        GameObject enemyBlood = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMY_BLOOD);
        float distance = Mathf.Abs(Vector3.Distance(base.transform.position, Camera.main.transform.position));
        // Scale grows with camera distance so the text keeps a similar screen size, e.g. 80 units
        // gives 2.
        enemyBlood.transform.localScale = new Vector3(distance / 40f, distance / 40f, 1f);
        InitPosition(enemyBlood, type, damage, target);
    }

    protected void InitPosition(GameObject blood, int type, float damage, Vector3 target)
    {
        Vector3 position = Camera.main.transform.position;
        Vector3 normalized = (position - target).normalized;
        // One unit from the hit point toward the camera, so the text sits in front of the enemy.
        blood.transform.position = target + normalized * 1f;
        Transform transform = blood.transform.Find("Blood");
        Text component = transform.GetComponent<Text>();
        component.text = string.Format("{0}{1}", string.Empty, (int)damage);
        // Each color starts fully transparent for the fade-in; types below 0 keep the text's
        // current color.
        if (type == WHITE)
        {
            component.color = new Color(1f, 1f, 1f, 0f);
        }
        else if (type == ORANGE)
        {
            component.color = new Color(249f / 255f, 144f / 255f, 0f, 0f);
        }
        else if (type >= RED)
        {
            component.color = new Color(1f, 0f, 0f, 0f);
        }

        float duration = 1f;
        // Facing the camera first puts the path offsets below in the text's own frame.
        blood.transform.LookAt(Camera.main.transform.position);
        float side = UnityEngine.Random.Range(0f, 1f);
        // Picks a left or right drift: up 0.2 and out 0.2 to 0.5, then out 0.5 to 0.8 and down 0
        // to 0.2.
        int sign = (side > 0.5) ? 1 : -1;
        Vector3[] path = new Vector3[3];
        path[0] = blood.transform.position + blood.transform.rotation * new Vector3(0f, 0f, 0f);
        path[1] = blood.transform.position + blood.transform.rotation * new Vector3(UnityEngine.Random.Range(0.2f, 0.5f) * sign, 0.2f, 0f);
        path[2] = blood.transform.position + blood.transform.rotation * new Vector3(UnityEngine.Random.Range(0.5f, 0.8f) * sign, UnityEngine.Random.Range(-0.2f, 0f), 0f);
        blood.transform.DOPath(path, duration, PathType.Linear, PathMode.Full3D, 10, null);
        // Fades in over 0.2 s, holds 0.3 s and fades out over 0.5 s: 1 s in all, matching the path
        // and the removal timer.
        DOTween.Sequence().Append(component.DOFade(1f, 0.2f)).Append(component.DOFade(1f, 0.3f)).Append(component.DOFade(0f, 0.5f));
        TimerUtil.In(1f, Disapear, blood.transform);
    }

    private void Disapear(object o)
    {
        ResoucesLoading.Instance.Remove((Transform)o);
    }

    protected void OnDestroy()
    {
        vp_TargetEvent<int, float, Vector3>.Unregister(base.gameObject, EventName.PLAYERHITENEMY, Hit);
        vp_TargetEvent<float>.Unregister(base.gameObject, EventName.CHANGEENEMYHP, ChangeHp);
    }
}
