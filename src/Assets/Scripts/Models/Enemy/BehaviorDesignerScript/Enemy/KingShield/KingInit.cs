/*
 * Boss setup action. OnStart gives the NavMeshAgent the model's speed and a 0.1 radius. OnUpdate
 * fails until the model is Loaded, then initialises the boss blood bar with the model's HP and
 * name, enables the Animator and succeeds.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/KingShield")]
    class KingInit : Action
    {
        private NavMeshAgent m_agent;
        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_agent = GetComponent<NavMeshAgent>();
        }
        public override void OnStart()
        {
            m_agent.speed = m_enemyModel.Enemy_speed;
            m_agent.radius = 0.1f;
        }
        public override TaskStatus OnUpdate()
        {
            if(m_enemyModel.Loaded)
            {
                BattleUIManager.Instance.BossUIMgr.KingBlood.Init(m_enemyModel.enemy_HP, m_enemyModel.enemy_name);
                // The Animator is switched on only after loading completes.
                m_enemyModel.Animator.enabled = true;
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
