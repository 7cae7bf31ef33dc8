/*
 * Sets up an enemy's movement targets once its model has loaded. OnStart sets the nav agent's
 * speed and radius, clears the tree's target list and dictionary, and resets AI state, ammo and
 * timers. OnUpdate fails until EnemyModel.Loaded is true. It then builds three cover spots behind
 * each blindage named in attack_pos, picks the next target and enables the animator. The pick
 * comes from the first blindage's spots, skipping those already in m_allNextTarget, a global list
 * that trees share to record spots already taken.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using System.Collections.Generic;
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;
    using UnityEngine.AI;

    [TaskCategory("Enemy")]
    public class SetAiAllTarget : Action
    {
        /// <summary>
        /// Maps each cover spot to the blindage name, layer and slot index (0 centre, 1 left, 2
        /// right) it was built from.
        /// </summary>
        SharedDicVec3 m_dicVec3;
        SharedVec3List m_allTarget;
        SharedVec3List m_allNextTarget;
         
        /// <summary>
        /// Spots of the first attack position only; replaced with a new list on each GetAllTarget
        /// call, and left empty when m_allTarget already held spots.
        /// </summary>
        List<Vector3> m_firstTargets;
        NavMeshAgent m_agent;
        EnemyModel m_enemyModel;

        /// <summary>
        /// Three spots per blindage: centre, left and right.
        /// </summary>
        private int m_blindCount = 3;
        /// <summary>
        /// How far behind the blindage every spot sits, and how far the side spots are shifted left
        /// or right.
        /// </summary>
        private float m_back_distance = 1.5f;
        private float m_distance = 1.5f;


        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_agent = GetComponent<NavMeshAgent>();

        }


        public override void OnStart()
        {
            m_agent.speed = m_enemyModel.Enemy_speed;
            m_agent.radius = 0.1f;
            m_allNextTarget = BehaviorDesigner.Runtime.GlobalVariables.Instance.GetVariable("m_allNextTarget") as SharedVec3List;
            m_allTarget = Owner.GetVariable("m_allTarget") as SharedVec3List;
            // The list and dictionary are cleared together. GetAllTarget only rebuilds when the
            // list is empty, and re-adding a spot still in the dictionary would throw on the
            // duplicate key.
            m_allTarget.Value.Clear();
            m_dicVec3 = Owner.GetVariable("m_allTargetDic") as SharedDicVec3;
            m_dicVec3.Value.Clear();
            Owner.SetVariableValue("m_aiState", 0);
            // Starts each run with a full magazine.
            Owner.SetVariableValue("m_currentBulletCount", (int)m_enemyModel.WeaponData.Weapon_magazine_size);
            Owner.SetVariableValue("m_aiTime", 0f);
            Owner.SetVariableValue("m_cdTime", 0f);
            Owner.SetVariableValue("m_aniTime", 0f);
        }


        public override TaskStatus OnUpdate()
        {
            TaskStatus result;
            // No targets are built and the animator stays off until the model reports Loaded.
            if (m_enemyModel.Loaded)
            {
                GetAllTarget();
                GetNextTarget();
                m_enemyModel.Animator.enabled = true;
                result = TaskStatus.Success;
            }
            else
                result = TaskStatus.Failure;
            return result;


        }

        void GetAllTarget()
        {
            m_firstTargets = new List<Vector3>();
            if (m_allTarget.Value.Count == 0)
            {
                for (int i = 0; i < m_enemyModel.attack_pos.Length; i++)
                {
                    // At the second-to-last attack position (never the first), it saves the most
                    // recently added spot as m_lastTarget. Normally that is the right spot of the
                    // previous blindage; e.g. with 4 positions, at i = 2 it saves the right spot
                    // of blindage 1.
                    if (i > 0 && (i == (m_enemyModel.attack_pos.Length - 2)) && m_allTarget.Value.Count > 0)
                    {
                        Vector3 lastTarget = m_allTarget.Value[m_allTarget.Value.Count - 1];
                        Owner.SetVariableValue("m_lastTarget", lastTarget);
                    }
                    string pos = m_enemyModel.attack_pos[i];
                     
                    var blindage = string.Format("{0}{1}", "blindage_", pos);
                    var blindagePoint = EnemyBornManager.Instance.Blindage.Find(blindage);
                    for (int j = 0; j < m_blindCount; j++)
                    {
                        Vector3 temp = Vector3.zero;
                        switch (j)
                        {
                            case 0:
                                temp = Vector3.zero;
                                break;
                            case 1:
                                temp = Vector3.left * m_distance;
                                break;
                            case 2:
                                temp = Vector3.right * m_distance;
                                break;
                        }
                        // A missing blindage is logged once per slot, three times in all, and
                        // contributes no spots.
                        if (blindagePoint == null)
                        {
                            LogSystem.Logger.Log("can not find " + blindage);
                            continue;
                        }
                        // The offset is in blindage space, rotated by the blindage: back 1.5 plus
                        // the side shift. E.g. an unrotated blindage at (10, 0, 0) puts slot 1 at
                        // (10, 0, 0) + (-1.5, 0, -1.5) = (8.5, 0, -1.5).
                        var target = blindagePoint.transform.position + blindagePoint.transform.rotation * (Vector3.back * m_back_distance + temp);
                        m_allTarget.Value.Add(target);
                        Blindage blind;
                        blind.name = blindage;
                        blind.layer = blindagePoint.gameObject.layer;
                        blind.point = j;
                        // Dictionary.Add throws if two spots coincide, e.g. when two attack
                        // positions name the same blindage.
                        m_dicVec3.Value.Add(target, blind);
                        if (i == 0)
                            m_firstTargets.Add(target);
                    }
                }
            }
        }
        void GetNextTarget()
        {
            // Nothing to pick when no blindage was found.
            if (m_allTarget.Value.Count < 1) { return; }
            var randomTargets = GetOtherTarget();
            // When every first-blindage spot is already claimed, the random pick is replaced by
            // the first spot in m_allTarget, even if another agent holds it.
            Vector3 target = Utility.RandomObject(randomTargets);
            if (randomTargets.Count <= 0)
            {
                target = m_allTarget.Value[0];
            }

            Owner.SetVariableValue("m_nextTarget", target);
            // Remove then Add moves the spot to the end of the global list, so it appears there
            // once even when chosen again.
            m_allNextTarget.Value.Remove(target);
            m_allNextTarget.Value.Add(target);
            m_enemyModel.NextTarget = target;
        }
        /// <summary>
        /// Copies the first blindage's spots and drops every spot already listed in the global
        /// m_allNextTarget.
        /// </summary>
        List<Vector3> GetOtherTarget()
        {
            List<Vector3> result = new List<Vector3>();
            foreach (Vector3 target in m_firstTargets)
            {
                result.Add(target);
            }
            foreach (Vector3 target in m_allNextTarget.Value)
            {
                result.Remove(target);
            }
            return result;
        }
         
    }
}
