/*
 * Boss action that plays the inspector-named sound effect on the boss's audio source. It passes
 * m_delay and false to PlayEffectByID and succeeds at once, without waiting for the sound to
 * finish.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/KingShield")]
    class PlayAudio : Action
    {
        [SerializeField]
        private string m_audioName;
        [SerializeField]
        private float m_delay;
        private EnemyModel m_king;
        public override void OnStart()
        {
            m_king = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            AudioMusicManager.PlayEffectByID(m_audioName, m_king.Audio, m_delay, false);
            return TaskStatus.Success;
        }
    }
}
