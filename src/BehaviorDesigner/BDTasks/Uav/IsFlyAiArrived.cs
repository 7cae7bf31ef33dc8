/*
 * Succeeds while the enemy is within range 1 of the tree's m_nextTarget, as judged by
 * Utility3D.WithinRange, and fails otherwise.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Uav")]
    public class IsFlyAiArrived : Conditional
    {
        EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            TaskStatus taskStatus;
            float distanceXZ = 0f;
            SharedVector3 nextVector = Owner.GetVariable("m_nextTarget") as SharedVector3;
            if(Utility3D.WithinRange(m_enemyModel.transform.position,nextVector.Value,1f,out distanceXZ)==true)
            {
                // A value of "-1" sends nothing. Any other Arrived value must parse as an integer,
                // and GUIDE_START is sent with it on every run in which the enemy is in range.
                if(!"-1".Equals(m_enemyModel.Arrived ))
                {
                     vp_GlobalEvent<int>.Send("GUIDE_START",int.Parse(m_enemyModel.Arrived));
                }
               
                taskStatus = TaskStatus.Success;
            }
            else
            {
                taskStatus = TaskStatus.Failure;
            }
            return taskStatus;
        }
    }

}
