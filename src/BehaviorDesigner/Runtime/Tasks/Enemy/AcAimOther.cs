/*
 * Behavior-tree action that turns the enemy toward the Transform held in the tree variable
 * "m_aimTarget". OnAwake caches the hit point and, when a laser owner exists, the laser and
 * muzzle-flash transforms and the "m_r_aim" offset. OnStart fills an empty target from
 * GameModeManager and writes it back to the tree. Each OnUpdate then rotates the body, and the
 * laser parts when present, and reports Success.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcAimOther : Action
    {
        SharedTransform m_target;
        Transform m_head;
        Transform m_slot;
        Transform m_flashOwer;
        EnemyModel m_enemyModel;
        SharedFloat m_r_aim;
        public override void OnAwake()
        {
            m_enemyModel = transform.GetComponent<EnemyModel>();
            m_head = (m_enemyModel as EnemyModel).HitPoint.transform;
            if (m_enemyModel.LaserOwner)
            {
                m_slot = m_enemyModel.LaserOwner.transform;
                m_flashOwer = m_enemyModel.MuzzleFlashOwer.transform;
                // m_r_aim is only fetched here, so TurnToTarget reads it only under the matching
                // m_slot check.
                m_r_aim = Owner.GetVariable("m_r_aim") as SharedFloat;
            }
            m_target = Owner.GetVariable("m_aimTarget") as SharedTransform;
        }

        public override void OnStart()
        {
            ScanForTarget();
        }

        public override TaskStatus OnUpdate()
        {
            TurnToTarget();
            return TaskStatus.Success;
        }

        void ScanForTarget()
        {
            // A target already in the variable is kept, so this scan runs only while no target is
            // set.
            if (m_target.Value == null)
            {
                m_target.Value = GameModeManager.Instance.GetEnemyTarget(1);
                Owner.SetVariableValue("m_aimTarget", m_target.Value);
            }
        }

        void TurnToTarget()
        {
            if (m_target != null && m_target.Value != null)
            {
                // The aim point is lowered by the height gap between hit point and root, so the
                // body pitches as if aimed from the hit point; a hit point 1.6 above the root
                // drops the aim point 1.6 below the target.
                this.transform.LookAt(m_target.Value.position + Vector3.down * Mathf.Abs(m_head.position.y - this.transform.position.y));
                if (m_slot)
                {
                    // The laser slot aims at a point shifted toward world left by m_r_aim, while
                    // the muzzle flash aims at the exact target position.
                    m_slot.LookAt(m_target.Value.position + Vector3.left * m_r_aim.Value);
                    m_flashOwer.LookAt(m_target.Value.position);
                }
            }
        }
    }
}
