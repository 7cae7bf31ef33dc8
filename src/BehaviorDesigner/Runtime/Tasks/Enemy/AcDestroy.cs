/*
 * Behavior-tree action that calls RemoveSelf on this object's EnemyModel and reports Success.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcDestroy : Action
    {
        public override TaskStatus OnUpdate()
        {
            TaskStatus state = TaskStatus.Success;
            this.GetComponent<EnemyModel>().RemoveSelf();
            return state;
        }
    }
}
