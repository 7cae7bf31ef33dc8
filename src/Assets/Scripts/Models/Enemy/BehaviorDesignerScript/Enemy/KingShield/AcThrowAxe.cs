/*
 * Boss action that throws an axe. Each tick it reads the shared m_target and cross-fades to the
 * attack animation. When the target is non-zero, it spawns an axe at the right hand facing the way
 * the boss faces and launches it with three values from the current skill's config. It returns
 * Success every time, whether or not an axe was thrown.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/KingShield")]
    class AcThrowAxe : Action
    {
        private Animator m_animator;
        private Vector3 m_target;
        private EnemyModel m_enemyModel;
        private Transform m_rhand;
        #region override methods
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
            m_rhand = m_enemyModel.Rhand.transform;
        }
        public override TaskStatus OnUpdate()
        {
            ScanForTarget();
            DoAttack();
            return TaskStatus.Success;
        }

        private void ScanForTarget()
        {
            m_target = (this.Owner.GetVariable("m_target") as SharedVector3).Value;
        }

        private void DoAttack()
        {
            m_animator.CrossFade("Base Layer.atk",0.1f);
            // A zero m_target means there is no target here: the attack animation still plays, but
            // nothing is spawned.
            if (m_target != Vector3.zero)
            {
                string skillId = (this.Owner.GetVariable("m_curSkillId") as SharedString).Value;
                // The config keys param_6, param_5 and param_4 feed ThrowAxe's speed, good and bad
                // arguments, in that order.
                float speed = m_enemyModel.GetSkillFloatValue(skillId, "param_6");
                float good = m_enemyModel.GetSkillFloatValue(skillId, "param_5");
                float bad = m_enemyModel.GetSkillFloatValue(skillId, "param_4");

                GameObject axe = ResoucesLoading.Instance.Instantiate(ResoucesLoading.AXE_KINGSHIELD_BOSS, m_rhand.position, Quaternion.Euler(0f, 0f, 0f));
                axe.transform.forward = m_enemyModel.transform.forward;
                AxeControl control = axe.GetComponent<AxeControl>();
                // An AxeControl already on the spawned object is reused; one is added only when it
                // is missing.
                if (control == null)
                {
                    control = axe.AddComponent<AxeControl>();
                }
                control.ThrowAxe(m_target, speed, good, bad);
            }
        }
        #endregion
    }
}
