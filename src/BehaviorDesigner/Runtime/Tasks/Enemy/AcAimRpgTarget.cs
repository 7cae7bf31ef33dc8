/*
 * Behavior-tree action that turns the enemy toward the position in the tree variable
 * "m_rpg_target". That position is re-read on every update, and the same aiming as the other aim
 * task is then applied. A laser slot and muzzle flash are rotated too when the model has a laser
 * owner. It always reports Success.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcAimRpgTarget : Action
    {
        Vector3 m_target;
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
                m_r_aim = Owner.GetVariable("m_r_aim") as SharedFloat;
            }
        }

        public override TaskStatus OnUpdate()
        {
            ScanForTarget();
            TurnToTarget();
            return TaskStatus.Success;
        }

        void ScanForTarget()
        {
            // The position is read fresh on every update, so changes to the tree variable take
            // effect on the next tick.
            m_target = (Owner.GetVariable("m_rpg_target") as SharedVector3).Value;
        }

        void TurnToTarget()
        {
            // Vector3.zero stands for no target, so a target placed exactly at the world origin is
            // never aimed at.
            if (m_target != Vector3.zero)
            {
                // The aim point drops by the hit point's height above the root, so the body
                // pitches as if aiming from the hit point.
                this.transform.LookAt(m_target + Vector3.down * Mathf.Abs(m_head.position.y - this.transform.position.y));
                if (m_slot)
                {
                    m_slot.LookAt(m_target + Vector3.left * m_r_aim.Value);
                    m_flashOwer.LookAt(m_target);
                }
            }
        }
    }
}
