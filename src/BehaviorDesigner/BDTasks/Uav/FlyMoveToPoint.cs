/*
 * Starts a five-second tween that moves the enemy toward the tree's m_nextTarget, and succeeds at
 * once.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Uav")]
    public class FlyMoveToPoint : Action
    {
        private EnemyModel m_enemyModel;

        SharedVector3 m_nextPoint;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // The shared variable is re-read on each run, so the point most recently set by
            // SetFlyNextPoint or FlyPointInit is used.
            m_nextPoint = Owner.GetVariable("m_nextTarget") as SharedVector3;



            // The tween is not awaited; IsFlyAiArrived tests arrival separately against the same
            // m_nextTarget.
            m_enemyModel.transform.DOMove(m_nextPoint.Value, 5)
                .SetEase(Ease.InOutQuart);
            TaskStatus taskStatus = TaskStatus.Success;


            return taskStatus;
        }
    }
}
