/*
 * Behavior tree action that picks one of two summon gestures on the DownMask2 layer, or no
 * gesture, and sets the m_aiTime deadline to match the chosen clip.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcPlaySummon : Action
    {
        Animator m_animator;
        EnemyModel m_enemyModel;
        public AcPlaySummon()
        {

        }

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
        }

        public override TaskStatus OnUpdate()
        {
            PlaySummon();
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }

        void PlaySummon()
        {
            // The integer Random.Range excludes 100, so the roll is 0 to 99. A roll of 0 to 29
            // (30%) plays gesture one for 1 s, 30 to 59 (30%) plays gesture two for 1.7 s, and 60
            // to 99 (40%) plays nothing.
            int randomIndex = Random.Range(0, 100);
            if (randomIndex < 30)
            {
                m_animator.CrossFade("DownMask2.gesture_summon01", 0.5f);
                float playTime = 1f;
                Owner.SetVariableValue("m_aiTime", Time.time + playTime);
            }
            else if (randomIndex < 60)
            {
                m_animator.CrossFade("DownMask2.gesture_summon02", 0.5f);
                float playTime = 1.7f;
                Owner.SetVariableValue("m_aiTime", Time.time + playTime);
            }
            else
            {
                // With no gesture, the deadline is the current time, leaving no waiting period.
                Owner.SetVariableValue("m_aiTime", Time.time);
            }
        }
    }
}
