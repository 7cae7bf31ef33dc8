/*
 * Builds m_blindCount random standing points behind each cover known to CoversManager and stores
 * them in the shared m_allBlindageTarget list, where SetMoveNextTarget later picks one by cover
 * index. OnStart publishes the per-cover count and clears the list. OnUpdate fills the list only
 * once the enemy model is Loaded, and fails otherwise.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class SetAiBlindageAllTarget : Action
    {
        SharedVec3List m_allBlindageTarget;
        EnemyModel m_enemyModel;

        /// <summary>
        /// Points per cover; this value is written to m_blindCount so that SetMoveNextTarget uses
        /// the same stride.
        /// </summary>
        private int m_blindCount = 10;

        private float m_back_distance = 1.8f;

        private float m_distance = 3f;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override void OnStart()
        {
            Owner.SetVariableValue("m_blindCount", m_blindCount);
            m_allBlindageTarget = Owner.GetVariable("m_allBlindageTarget") as SharedVec3List; ;
            m_allBlindageTarget.Value.Clear();
        }
        public override TaskStatus OnUpdate()
        {
            TaskStatus taskStatus;
            if (m_enemyModel.Loaded)
            {
                GetAllTarget();
                taskStatus = TaskStatus.Success;
            }
            else
            {
                taskStatus = TaskStatus.Failure;
            }

            return taskStatus;
        }

        private void GetAllTarget()
        {
            // An atk_distance of exactly -1 falls back to 3.
            m_back_distance = m_enemyModel.atk_distance == -1f ? 3f : m_enemyModel.atk_distance;
            CoversManager coversManager = CoversManager.Instance;
            // Cover i's points occupy indices i*m_blindCount through
            // i*m_blindCount+m_blindCount-1, the layout that SetMoveNextTarget indexes into.
            for (int i = 0; i < coversManager.GetPosListCount(); i++)
            {
                Transform obj = coversManager.getItemByIndex(i).targetTransform;
                for (int j = 0; j < m_blindCount; j++)
                {
                    Vector3 temp;
                    // The int overload of Random.Range excludes its maximum, so the numerator runs
                    // from 0 to 9 and step from 0 to 1; kstep then spans 0 to 1.5.
                    float step = ((float)UnityEngine.Random.Range(0, m_blindCount) / ((float)m_blindCount - 1));
                    float kstep = step * (m_distance / 2);

                    // Yields 0 or 1, choosing left or right.
                    switch (UnityEngine.Random.Range(0, 2))
                    {
                        case 0: temp = Vector3.left * kstep; break;
                        case 1: temp = Vector3.right * kstep; break;
                        default: temp = Vector3.zero; break;
                    }
                    // The offset is rotated into the cover transform's frame. Example: with
                    // atk_distance -1 and a numerator of 9 on the right, the local offset from
                    // targetPosition is (1.5, 0, -3).
                    Vector3 pos = coversManager.getItemByIndex(i).targetPosition + (obj.transform.rotation * (Vector3.back * m_back_distance + temp));
                    m_allBlindageTarget.Value.Add(pos);
                }
            }
        }
    }
}
