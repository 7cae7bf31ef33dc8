/*
 * General action that destroys the GameObject running this tree and reports Success. Unity
 * performs the destruction at the end of the frame, not immediately.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("General")]
    public class RemoveObject : Action
    {
        public override void OnAwake()
        {
            
        }
        public override TaskStatus OnUpdate()
        {
            MonoBehaviour.Destroy(this.gameObject);
            return TaskStatus.Success;
        }
    }
}
