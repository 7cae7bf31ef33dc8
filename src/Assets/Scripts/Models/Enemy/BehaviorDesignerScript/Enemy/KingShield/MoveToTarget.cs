/*
 * Boss action that moves the boss in a straight line to a blindage point with constant
 * acceleration. OnStart finds the point named from the model's first attack position, publishes it
 * as m_target, and records the direction and remaining distance. OnUpdate steps forward every
 * frame and returns Running while more than 0.1 units remain. It then snaps to the point, plays
 * the landing sound and dust effect, and succeeds.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/KingShield")]
    class MoveToTarget : Action
    {
        [SerializeField]
        private float m_speed;
        [SerializeField]
        private float m_aspeed;
        private Vector3 m_target;
        private EnemyModel m_enemy;
        private EffectOnBoss m_effect;
        private Vector3 m_dir;
        private float m_s;
        private bool ret;
        public override void OnAwake()
        {
            ret = false;
        }
        public override void OnStart()
        {
            m_enemy = GetComponent<EnemyModel>();
            m_effect = GetComponent<EffectOnBoss>();
            // When the model is not yet Loaded or the named point is missing, nothing is recorded,
            // and the target, direction and distance keep their earlier values.
            if (m_enemy.Loaded)
            {
                Transform TargetTrans = EnemyBornManager.Instance.Blindage.Find("blindage_" + m_enemy.attack_pos[0]);
                if (TargetTrans == null)
                    return;
                m_target = TargetTrans.position;
                this.Owner.SetVariableValue("m_target", m_target);
                m_dir = (m_target - transform.position).normalized;
                m_s = Vector3.Distance(this.transform.position, m_target);
            }
        }

        public override TaskStatus OnUpdate()
        {
            // This frame's step comes from s = v·t + ½·a·t². For example, speed 10, acceleration
            // 20 and a 0.02 s frame give 0.2 + 0.004 = 0.204 units.
            float ms = m_speed * Time.deltaTime + 0.5f * m_aspeed * Time.deltaTime * Time.deltaTime;
            m_s -= ms;
            if (m_s > 0.1f)
            {
                string aniName = "Base Layer.jump2";
                if (!IsPlayAnimation(aniName))
                {
                    m_enemy.Animator.CrossFade(aniName, 0.1f);
                }
                // The speed is raised by a·t after the step is computed, matching the formula
                // above.
                m_speed = m_speed + m_aspeed * Time.deltaTime;
                transform.Translate(m_dir * ms, Space.World);
                return TaskStatus.Running;
            }
            // Because ret is set right after, the landing sound, effect and snap run once per task
            // instance.
            if (ret == false)
            {
                AudioMusicManager.PlayEffectByID("BOSS_dw_pound", m_enemy.Audio, 0f, false);
                m_effect.PlayEffect("dust", 2f);
                transform.position = m_target;
                ret = true;
            }

            return TaskStatus.Success;
        }

        private bool IsPlayAnimation(string name)
        {
            var info = m_enemy.Animator.GetCurrentAnimatorStateInfo(0);
            int hash = Animator.StringToHash(name);
            if (info.nameHash == hash)
            {
                return true;
            }
            return false;
        }
    }
}
