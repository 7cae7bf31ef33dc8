/*
 * Casts the storm skill for the current skill id. When GameModeManager provides a target, it
 * spawns the "Storm" object at the enemy's hit point and initialises its StormSkill from that
 * skill's parameters 2 to 6. With no target it fails and spawns nothing.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class AcPlayStormSkill: Action
    {
        EnemyModel m_enemyModel;
        SharedString m_curSkillId;
        public override void OnStart()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            // m_curSkillId is fetched on each start and its Value is read during OnUpdate, so the
            // id that is current at cast time is used.
            m_curSkillId = Owner.GetVariable("m_curSkillId") as SharedString;
        }
        public override TaskStatus OnUpdate()
        {
             // The target only decides whether the cast happens; its transform is not passed to
             // the skill.
             Transform targetTrans = GameModeManager.Instance.GetEnemyTarget(3);
            if (targetTrans != null)
            {
                GameObject sprayGo = ResoucesLoading.Instance.Instantiate("Storm");

                StormSkill skill = sprayGo.GetComponent<StormSkill>();
                sprayGo.transform.position = m_enemyModel.HitPoint.transform.position;

               float radius= m_enemyModel.GetSkillFloatValue(m_curSkillId.Value,"param_2");
               float duration_time = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value,"param_3");
               float time_interval = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value,"param_4");
                float attack_range = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value,"param_5");
                float attack_damage = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value,"param_6");

                // The values are passed in this order: param_2 radius, param_3 duration, param_4
                // interval, param_5 attack range and param_6 damage, followed by the casting
                // enemy.
                skill.InitSkill(radius,duration_time,time_interval,attack_range,attack_damage,m_enemyModel);

                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
         
        }
    }
}
