/*
 * Switches the boss shield status through EnemyBornManager and always succeeds. Status 1 plays one
 * defence sound at once, then one second later applies the status with a second sound. Status 0
 * applies it immediately without sound. Any other value changes nothing.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskCategory("Enemy/KingShield")]
    class SetKingShildStatu : Action
    {
        [SerializeField]
        int m_sKingStatu;

        EnemyModel m_king;


        public override void OnStart()
        {
            m_king = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            string skillid = (Owner.GetVariable("m_curSkillId") as SharedString).Value;
            float shieldHp = m_king.GetSkillFloatValue(skillid, "param_3");
            if (m_sKingStatu == 1)
            {
                AudioMusicManager.PlayEffectByID("BOSS_dw_defense_2", m_king.Audio, 0.5f, false);
                // The one-second timer means the status change lands after this task has already
                // returned Success.
                TimerUtil.In(1f, SendInviccible);
            }
            else if (m_sKingStatu == 0)
            {
                SendInviccible();
            }
            return TaskStatus.Success;
        }

        void SendInviccible()
        {
            // The field is read when the timer fires, so status 1 plays its second sound here and
            // status 0 skips it.
            if (m_sKingStatu == 1)
            {
                AudioMusicManager.Play3DEffectByID("BOSS_dw_defense_1", m_king.Audio);
            }
            EnemyBornManager.Instance.SetActiveEnemyStatu(m_sKingStatu);
        }
    }
}
