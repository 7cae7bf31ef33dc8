/*
 * Action that plays an effect attached to a named bone. OnAwake searches the hierarchy once for a
 * transform named m_hangName. OnUpdate plays m_effectId there with m_delayTime and succeeds, or
 * fails when no such transform was found.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    class HangPointEffect:Action
    {
        [SerializeField]
        private float m_delayTime;
        private Transform m_hangPoint;
        [SerializeField]
        string m_hangName = "Bone001";
        [SerializeField]
        string m_effectId = "cowboyranshaoping";
        public override void OnAwake()
        {
            m_hangPoint = GetHangPoint(transform);
        }
        public override TaskStatus OnUpdate()
        {
            if (m_hangPoint)
            {
                PlayEffectView.Play(m_effectId, m_delayTime, Vector3.zero, Quaternion.identity, m_hangPoint);
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }

        /// <summary>
        /// Depth-first search over the descendants that returns the first exact name match. The
        /// root itself is not compared, and null means no match anywhere below it.
        /// </summary>
        private Transform GetHangPoint(Transform root)
        {
            int count = root.childCount;
            for (int i = 0; i < count; i++)
            {
                Transform child = root.GetChild(i);
                if (string.Equals(m_hangName, child.name))
                {
                    return child;
                }
                else
                {
                    Transform p = GetHangPoint(child);
                    if (p != null)
                        return p;
                }
            }
            return null;
        }
    }
}
