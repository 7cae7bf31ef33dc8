/*
 * Turns a bomb zombie into an explosion once, when the task starts. It spawns the bomb prefab at
 * the enemy's position and finds the first of the enemy's three AI skills whose skill_type is 13.
 * It fills an ItemUseData from that skill's parameters, sends it to the bomb through
 * ZOMBIEEXPLOSION_CREATE, and then kills and removes the enemy. OnUpdate only reports Success.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/ZombieBomb")]
    public class AcZombieExplosion : Action
    {
        EnemyModel m_enemyModel;

        GameObject m_ZombieBomb;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override void OnStart()
        {
            m_ZombieBomb = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMYZOMBIEBOMB, m_enemyModel.transform.position, Quaternion.identity);

            ItemUseData itemData = new ItemUseData();

            // After the loop, Item_ID is either the matching skill id or "-1", because each
            // non-matching slot resets it before the next try. Example: if slot 1 has type 5 and
            // slot 2 has type 13, slot 2's id is kept.
            for (int i = 1; i <= 3; i++)
            {
                itemData.Item_ID = enemyAI.Instance().getById(m_enemyModel.enemyAI_ID, "skill_" + i);
                if (boss_skill.Instance().getIntById(itemData.Item_ID, "skill_type") == 13)
                {
                    break;
                }
                itemData.Item_ID = "-1";
            }

            // With no matching skill the id is "-1", so no explosion is sent, the enemy stays
            // alive, and the spawned bomb object remains. The id must parse as an integer.
            if (int.Parse(itemData.Item_ID) > 0)
            {
            itemData.Shot_gap = m_enemyModel.GetSkillFloatValue(itemData.Item_ID, "param_5");
            itemData.Shot_time = m_enemyModel.GetSkillFloatValue(itemData.Item_ID, "param_4");
            itemData.Item_range = m_enemyModel.GetSkillFloatValue(itemData.Item_ID, "param_1");
            // The lower and upper damage both come from param_2, so the damage has no spread.
            itemData.Item_damage_lower = m_enemyModel.GetSkillFloatValue(itemData.Item_ID, "param_2");
            itemData.Item_damage_upper = m_enemyModel.GetSkillFloatValue(itemData.Item_ID, "param_2");
            itemData.Item_type = 10;
          
			vp_TargetEvent<Vector3,DamageInfo.DamageType, ItemUseData>.Send(
                m_ZombieBomb.gameObject, 
                EventName.ZOMBIEEXPLOSION_CREATE, 
                m_ZombieBomb.transform.position,
                DamageInfo.DamageType.ZombieExplosion, 
                itemData, 
                vp_TargetEventOptions.DontRequireReceiver);
            // The enemy is marked dead, removed and flagged as not Loaded only after the explosion
            // data has been handed to the bomb.
            m_enemyModel.SelfDead();
            m_enemyModel.Disappear();
            m_enemyModel.Loaded = false;
            }
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus taskStatus = TaskStatus.Success;
            return taskStatus;
        }
    }
}
