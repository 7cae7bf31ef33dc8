/*
 * Behavior-tree action that plays the cached EnemyModel's alert on every update and always reports
 * Success.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcAlert : Action
    {
        EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus state = TaskStatus.Success;
            m_enemyModel.PlayAlert();
            return state;
        }
    }
}
