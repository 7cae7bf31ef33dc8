/*
 * Behavior tree action that teleports the agent's own transform. If m_target holds a transform,
 * position and rotation are copied from it. Otherwise, position comes from m_targetPos and
 * rotation is reset to zero.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Common")]
    public class AcSetPosition : Action
    {
        [SerializeField]
        private SharedTransform m_target;
        [SerializeField]
        private SharedVector3 m_targetPos;

        private Transform m_transform;

        public AcSetPosition()
        {
        }

        public override void OnAwake()
        {
            m_transform = transform;
        }

        public override void OnStart()
        {
        }

        public override TaskStatus OnUpdate()
        {
            // A null target switches to vector mode; an assigned transform overrides m_targetPos
            // entirely.
            if (m_target.Value != null)
            {
                m_transform.position = m_target.Value.position;
                m_transform.eulerAngles = m_target.Value.eulerAngles;

            }
            else
            {
                m_transform.position = m_targetPos.Value;
                // Zero Euler angles give the identity rotation, so in vector mode the object faces
                // world forward.
                m_transform.eulerAngles = Vector3.zero;
            }
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }
    }
}
