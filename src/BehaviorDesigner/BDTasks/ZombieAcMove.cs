/*
 * Sends the enemy walking toward the tree's m_nextTarget on its NavMeshAgent at the model's
 * Enemy_speed. The task succeeds as soon as the destination is set, not on arrival.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/")]
    public class ZombieAcMove : Action
    {
        NavMeshAgent m_agent;
        EnemyModel m_enemyModel;

        SharedVector3 m_nextTarget;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_agent = GetComponent<NavMeshAgent>();




        }
       
        public override TaskStatus OnUpdate()
        {
            m_agent.speed=m_enemyModel.Enemy_speed;
            // The agent is enabled before SetDestination, because setting a destination on a
            // disabled agent does not start a path.
            m_agent.enabled = true;
            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
            m_agent.SetDestination(m_nextTarget.Value);
            TaskStatus taskStatus = TaskStatus.Success;


            return taskStatus;
        }
    }
}
