/*
 * Plays a named effect and always succeeds at once without waiting for any delay. Without m_bWorld
 * it goes straight through the EffectOnBoss component cached in OnStart, and m_delayPlay is not
 * used. With m_bWorld it schedules a free effect at the agent's position after m_delayPlay
 * seconds.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskCategory("Enemy/KingShield")]
    class PlayEffect : Action
    {
        [SerializeField]
        string m_effectName;
        [SerializeField]
        float m_destroy;
        EffectOnBoss m_king;
        [SerializeField]
        float m_delayPlay;
        [SerializeField]
        bool m_bWorld;

        public override void OnStart()
        {
            m_king = GetComponent<EffectOnBoss>();
        }

        public override TaskStatus OnUpdate()
        {
            if (m_bWorld)
            {
                TimerUtil.In(m_delayPlay, Play);
            }
            else
            {
                m_king.PlayEffect(m_effectName, m_destroy);
            }
            return TaskStatus.Success;
        }

        void Play()
        {
            var euler = transform.eulerAngles;
            // Keeps yaw and roll but drops pitch, so the effect stays level when the agent is
            // tilted; e.g. euler (30, 90, 0) becomes (0, 90, 0).
            var direction = new Vector3(0, euler.y, euler.z);
            var rot = Quaternion.Euler(direction);
            PlayEffectView.Play(m_effectName, m_destroy, transform.position, rot);
        }

    }
}
