/*
 * Condition that checks one skill's cooldown in the tree's m_skillCdTime dictionary. It succeeds
 * once Time.time passes the deadline stored for m_skillId, then zeroes that entry, and fails when
 * the skill has no entry.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    class IsSkillCdTimeOver : Conditional
    {
        [SerializeField]
        private string m_skillId;
        public override TaskStatus OnUpdate()
        {
            SharedFloatDic aiTime = this.Owner.GetVariable("m_skillCdTime") as SharedFloatDic;
            float time = 0f;
            bool success = aiTime.Value.TryGetValue(m_skillId, out time);
            if (success && Time.time > time)
            {
                // The entry is written back into the shared dictionary, so later checks see 0 and
                // pass until a new deadline is set.
                aiTime.Value[m_skillId] = 0f;
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
