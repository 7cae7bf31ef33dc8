/*
 * Throws the fire bomb held in EnemyModel.m_FireBomb at the position in the tree's m_rpg_target,
 * so AcCreateFireBomb must have spawned the bomb first. The task succeeds whether or not a throw
 * happened.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using UnityEngine;
using TaskStatus = BehaviorDesigner.Runtime.Tasks.TaskStatus;
using Tasks = BehaviorDesigner.Runtime.Tasks;
using LogSystem;
using UnityEngine.AI;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/CowBoy")]
    public class AcFireFireBomb : Action
    {
        private global::EnemyModel m_enemyModel = null;

        private Vector3 m_target;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<global::EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            ScanForTarget();
            DoAttack();
            return TaskStatus.Success;
        }

        private void ScanForTarget()
        {
            m_target = (Owner.GetVariable("m_rpg_target") as SharedVector3).Value;
        }

        private void DoAttack()
        {
            // Vector3.zero marks "no target", which is the value the reset tasks leave, so a
            // cleared target throws nothing.
            if (m_target != Vector3.zero)
            {
                var fireBomb = m_enemyModel.m_FireBomb.GetComponent<global::FireBomb>();
                // The FireBomb component is added if it is missing, the same way the create task
                // does it.
                if (fireBomb == null)
                {
                    fireBomb = m_enemyModel.m_FireBomb.AddComponent<global::FireBomb>();
                }
                fireBomb.ThrowFireBomb(m_target);
            }
        }
    }
}
