/*
 * Chooses the enemy's next waypoint from the shared m_allTarget route using two inspector
 * settings: which part of the route is eligible, and how to step through it. On each update it
 * rebuilds the eligible list, finds the current m_nextTarget in that list, applies the stepping
 * rule, and writes the result to m_nextTarget and to EnemyModel.NextTarget. The bouncing mode
 * keeps its direction in the tree's NextPointDir variable, so that direction lasts between
 * updates.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using UnityEngine;
using TaskStatus = BehaviorDesigner.Runtime.Tasks.TaskStatus;
using Tasks = BehaviorDesigner.Runtime.Tasks;
using LogSystem;
using UnityEngine.AI;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/escape")]
    public class SetNextPointByType : Action
    {
        /// <summary>
        /// Which route points are eligible. Example with five points at indices 0 to 4: T_All keeps
        /// 0 to 4, T_ExceptFirst keeps 1 to 4, T_ExceptLast keeps 0 to 3, and T_ExceptFL keeps 1 to
        /// 3.
        /// </summary>
        public enum PointContainerType
        {
            T_All,
            T_ExceptFirst,
            T_ExceptLast,
            T_ExceptFL,
        };

        public enum PointType
        {
            T_OrderUp,
            T_OrderDown,
            T_OrderLoopUp,
            T_OrderLoopDown,
            T_OrderUpAndDowm,
            T_Random,
            T_First,
            T_Last,
        };

        private SharedVec3List m_allTarget;
        private SharedVector3 m_nextTarget;
        private global::EnemyModel m_enemyModel;

        [SerializeField]
        public PointContainerType m_PointContainerType = PointContainerType.T_All;

        [SerializeField]
        public PointType m_nextPointType;
        private SharedInt m_PointDir;

        /// <summary>
        /// Rebuilt from m_allTarget on every update. All indices below refer to this list, not to
        /// m_allTarget.
        /// </summary>
        private List<Vector3> m_allTargetByType = new List<Vector3>();

        public override void OnAwake()
        {
            m_allTarget = Owner.GetVariable("m_allTarget") as SharedVec3List;
            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
            m_PointDir = Owner.GetVariable("NextPointDir") as SharedInt;
            m_enemyModel = GetComponent<global::EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            GetNextPoint();
            return TaskStatus.Success;
        }

        private void GetNextPoint()
        {
            int targetIndex = 0;

            m_allTargetByType.Clear();
            switch (m_PointContainerType)
            {
                case PointContainerType.T_All:
                    {
                        for (int i = 0; i < m_allTarget.Value.Count; i++)
                        {
                            m_allTargetByType.Add(m_allTarget.Value[i]);
                        }
                        break;
                    }
                case PointContainerType.T_ExceptFirst:
                    {
                        for (int i = 1; i < m_allTarget.Value.Count; i++)
                        {
                            m_allTargetByType.Add(m_allTarget.Value[i]);
                        }
                        break;
                    }
                case PointContainerType.T_ExceptLast:
                    {
                        for (int i = 0; i < m_allTarget.Value.Count - 1; i++)
                        {
                            m_allTargetByType.Add(m_allTarget.Value[i]);
                        }
                        break;
                    }
                case PointContainerType.T_ExceptFL:
                    {
                        for (int i = 1; i < m_allTarget.Value.Count - 1; i++)
                        {
                            m_allTargetByType.Add(m_allTarget.Value[i]);
                        }
                        break;
                    }
                default:
                    break;
            }

            // The index is -1 when the current target is not eligible, for example when it is an
            // excluded end point. Each rule below handles a start from -1.
            targetIndex = m_allTargetByType.IndexOf(m_nextTarget.Value);

            switch (m_nextPointType)
            {
                // T_First and T_Last ignore the current index.
                case PointType.T_First:
                    {
                        targetIndex = 0;
                        break;
                    }
                case PointType.T_Last:
                    {
                        targetIndex = m_allTargetByType.Count - 1;
                        break;
                    }
                case PointType.T_OrderDown:
                    {
                        // Steps back one point and stops at 0. Example: index 3 gives 2, and 0 or
                        // -1 give 0.
                        targetIndex = (targetIndex - 1 <= 0 ? 0 : targetIndex - 1);
                        break;
                    }
                case PointType.T_OrderUp:
                    {
                        // Steps forward one point and stops at the last index, so -1 becomes 0.
                        ++targetIndex;
                        if (targetIndex > m_allTargetByType.Count - 1)
                            targetIndex = m_allTargetByType.Count - 1;
                        break;
                    }
                case PointType.T_OrderLoopUp:
                    {
                        // Wraps from the last index to 0. Example with four points: 3 gives 0, and
                        // -1 also gives 0.
                        ++targetIndex;
                        if (targetIndex > m_allTargetByType.Count - 1)
                            targetIndex = 0;
                        break;
                    }
                case PointType.T_OrderLoopDown:
                    {
                        // Wraps below 0 to the last index. A start of -1 steps to -2 and wraps as
                        // well, so an ineligible target starts at the end.
                        --targetIndex;
                        if (targetIndex < 0)
                            targetIndex = m_allTargetByType.Count - 1;
                        break;
                    }
                case PointType.T_OrderUpAndDowm:
                    {
                        // Bounces between the two ends. A positive NextPointDir moves up, and zero
                        // or negative moves down; at an end the index turns back one step and the
                        // sign is flipped. Example with three points, direction 1 and index 2: the
                        // next index is 1 and NextPointDir becomes -1. A direction of zero stays
                        // zero when flipped.
                        if (m_PointDir.Value > 0)
                        {
                            if (targetIndex + 1 < m_allTargetByType.Count)
                            {
                                ++targetIndex;
                            }
                            else
                            {
                                targetIndex = Mathf.Max(targetIndex - 1, 0);

                                Owner.SetVariableValue("NextPointDir", m_PointDir.Value * -1);
                            }
                        }
                        else
                        {
                            if (targetIndex - 1 >= 0)
                            {
                                --targetIndex;
                            }
                            else
                            {
                                // Starting downward from -1 this gives 0, so an ineligible target
                                // restarts the bounce at the first point.
                                targetIndex = Mathf.Min(targetIndex + 1, m_allTargetByType.Count - 1);

                                Owner.SetVariableValue("NextPointDir", m_PointDir.Value * -1);
                            }
                        }

                        break;
                    }
                case PointType.T_Random:
                    {
                        // With fewer than two points there is nothing to choose between, so index
                        // 0 is used.
                        if (m_allTargetByType.Count < 2)
                        {
                            targetIndex = 0;
                            break;
                        }
                        // Random.Range with int arguments excludes the upper bound, so r can be
                        // any index. The loop draws again until r differs from the current index;
                        // a current index of -1 accepts the first draw.
                        int r = UnityEngine.Random.Range(0, m_allTargetByType.Count);
                        while (r == targetIndex)
                        {
                            r = UnityEngine.Random.Range(0, m_allTargetByType.Count);
                        }
                        targetIndex = r;
                        break;
                    }
                default:
                    break;
            }
            // Catches a negative index left by a rule, such as an unhandled PointType value that
            // keeps -1.
            if (targetIndex < 0)
            {
                targetIndex = 0;
            }
            m_nextTarget.Value = m_allTargetByType[targetIndex];
            // The shared variable and the EnemyModel copy are both updated, so tasks reading
            // either one see the same point.
            Owner.SetVariableValue("m_nextTarget", m_nextTarget.Value);
            m_enemyModel.NextTarget = m_nextTarget.Value;
        }
    }
}
