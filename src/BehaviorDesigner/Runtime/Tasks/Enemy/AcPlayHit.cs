/*
 * Behavior tree action that plays a hit reaction on the DownMask2 layer and reserves time for it.
 * It reads m_hit: a value of 1 or more plays the heavy clip and sets m_aiTime 1.1 seconds ahead.
 * Anything lower plays the light clip and sets it 0.4 seconds ahead.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcPlayHit : Action
    {
        Animator m_animator;
        EnemyModel m_enemyModel;
        public AcPlayHit()
        {

        }

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
        }

        public override TaskStatus OnUpdate()
        {
            PlayHit();
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }

        void PlayHit()
        {
            SharedInt m_hit = Owner.GetVariable("m_hit") as SharedInt;
            if (m_hit.Value >= 1)
            {
                m_animator.CrossFade("DownMask2.heavy6", 0.1f);
                float playTime = 1.1f;
                // m_aiTime holds an absolute Time.time deadline, not a duration; for example, a
                // heavy hit at 12.0 s stores 13.1 s.
                Owner.SetVariableValue("m_aiTime", Time.time + playTime);
            }
            else
            {
                m_animator.CrossFade("DownMask2.light5", 0.1f);
                float playTime = 0.4f;
                Owner.SetVariableValue("m_aiTime", Time.time + playTime);
            }
        }
    }
}
