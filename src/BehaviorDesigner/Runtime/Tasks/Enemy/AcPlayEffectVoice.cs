/*
 * Behavior tree action that starts or stops a sound effect by name on the enemy's audio source.
 * When m_IsPlay is set, a play count above one uses the repeated-play call and any other count
 * uses a single play, both delayed by m_DelayTime. When m_IsPlay is cleared, the effect with that
 * name is stopped. The task always succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcPlayEffectVoice : Action
    {
        EnemyModel m_enemyModel;
        private TaskStatus ret;
        [SerializeField]
        private SharedString m_voiceName;
        [SerializeField]
        private SharedInt m_playTimes;
        [SerializeField]
        private SharedBool m_IsPlay;
        [SerializeField]
        private SharedFloat m_DelayTime;

        public AcPlayEffectVoice()
        {
        }

        public override void OnAwake()
        {
            // transform.GetComponent finds the same EnemyModel that gameObject.GetComponent would.
            m_enemyModel = transform.GetComponent<EnemyModel>();
        }
        /// <summary>
        /// 判断是否播放
        /// 如果是播放 是播放一次 还是 播放多次
        /// </summary>
        /// <returns></returns>
        public override TaskStatus OnUpdate()
        {
            if (m_IsPlay.Value)
            {
                // Counts of 0 or 1 both fall to the single-play branch.
                if(m_playTimes.Value > 1)
                {
                    AudioMusicManager.PlayEffectByIDSpecityTimes(m_enemyModel.Audio, m_voiceName.Value, 2, m_DelayTime.Value);
                }
                else
                {
                    AudioMusicManager.PlayEffectByID(m_voiceName.Value, m_enemyModel.Audio, m_DelayTime.Value, false);
                }
                 
            }
            else
            {
                // Stopping looks the effect up by name only and does not use the enemy's audio
                // source.
                AudioMusicManager.StopEffectByID(m_voiceName.Value);
            }
            return TaskStatus.Success;
        }
    }
}
