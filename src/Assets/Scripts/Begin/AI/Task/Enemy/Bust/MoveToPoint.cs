/*
 * Sends the enemy's NavMeshAgent toward the tree's m_nextTarget at the EnemyModel's speed. It
 * succeeds on the same update and does not wait for the enemy to arrive.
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
    [TaskCategory("Enemy/Bust")]
    public class MoveToPoint : Action
    {
        private NavMeshAgent m_agent;
        private global::EnemyModel m_enemyModel;
        private SharedVector3 m_nextPoint;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<global::EnemyModel>();
            m_agent = GetComponent<NavMeshAgent>();
        }

        public override TaskStatus OnUpdate()
        {
            // Speed is read again on each update, so a change to Enemy_speed takes effect on the
            // next move.
            m_agent.speed = m_enemyModel.Enemy_speed;
            // The agent is enabled before SetDestination because Unity only accepts a destination
            // on an active agent.
            m_agent.enabled = true;
            m_nextPoint = Owner.GetVariable("m_nextTarget") as SharedVector3;
            m_agent.SetDestination(m_nextPoint.Value);
            return TaskStatus.Success;
        }
    }
}
