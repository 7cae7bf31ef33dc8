/*
 * Keeps one process-wide cache of instantiated behavior-tree assets, keyed by the name of an
 * enemy-type enum value, so each enemy type shares one tree copy. Init clears the cache and fills
 * it with one entry for every enum value. Get converts an int to the enum and returns the cached
 * entry, or builds and stores one, so Get also works when Init hasn't run. CreateOne maps a type
 * to a resource name, loads it with Resources.Load and instantiates a copy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BehaviorDesigner.Runtime;

namespace NS_AI
{
    public class AIBehaviorTreeCache
    {
        /// <summary>
        /// Created eagerly with the type, and the private constructor keeps Instance as the only
        /// object.
        /// </summary>
        private static AIBehaviorTreeCache m_instance = new AIBehaviorTreeCache();
        /// <summary>
        /// Keys are enum member names from ToString, such as "NORMAL", not the numeric values; a
        /// type that CreateOne doesn't handle is stored with a null value.
        /// </summary>
        Dictionary<string, ExternalBehaviorTree> m_dicTree = new Dictionary<string, ExternalBehaviorTree>();

        private AIBehaviorTreeCache() { }

        public static AIBehaviorTreeCache Instance { get { return m_instance; } }

        public void Clear()
        {
            m_dicTree.Clear();
        }

        public void Init()
        {
            // Clearing first lets Init run again without Add throwing on keys that are already
            // present.
            Clear();
            Type enemyType = typeof(EnemyModel.E_ENEMY_TYPE);
            foreach (int item in Enum.GetValues(enemyType))
            {
                EnemyModel.E_ENEMY_TYPE type = (EnemyModel.E_ENEMY_TYPE)item;
                // Types with no resource mapping get a null entry here, so Get later returns null
                // for them without calling CreateOne again.
                m_dicTree.Add(type.ToString(), CreateOne(type));
            }
        }

        public ExternalBehaviorTree Get(int type)
        {
            ExternalBehaviorTree go = null;
            // An int that matches no member still casts. Its ToString is the digits, so 999 gives
            // the key "999"; CreateOne returns null for it, and that null is then cached.
            EnemyModel.E_ENEMY_TYPE et = (EnemyModel.E_ENEMY_TYPE)type;

            if (m_dicTree.TryGetValue(et.ToString(), out go))
            {
                return go;
            }

            // On a cache miss the new tree, or null for an unmapped type, is stored, so later
            // calls with the same type return the same object.
            go = CreateOne(et);
            m_dicTree.Add(et.ToString(), go);
            return go;
        }

        ExternalBehaviorTree CreateOne(EnemyModel.E_ENEMY_TYPE type)
        {
            string prefab = string.Empty;

            // Each case picks a resource name under a Resources folder. A new enemy type needs a
            // case here, or it falls to default and yields null.
            switch (type)
            {
                case EnemyModel.E_ENEMY_TYPE.NORMAL:
                    prefab = "N_NormalAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.CURE:
                    prefab = "N_CureAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.SNIPE:
                    prefab = "N_SnipeAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.GRENADE:
                    prefab = "N_GrendAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.MACHI:
                    prefab = "N_MachiAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.RPG:
                    prefab = "N_RocketAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.BUST:
                    prefab = "BustAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.PEOPLE:
                    prefab = "People1Ai";
                    break;
                case EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY:
                    prefab = "EscapeAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.FLEEPEOPLE:
                    prefab = "FleePeopleAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.SURRENDERPEOPLE:
                    prefab = "SurrenderPeopleAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.KIDNAP:
                    prefab = "KidnapAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.ESCAPCOMMON:
                    prefab = "EscapeModeAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.BOSSSHOOTER:
                    prefab = "BossShooter";
                    break;
                case EnemyModel.E_ENEMY_TYPE.KINGSHIELD:
                    prefab = "KingShield";
                    break;
                case EnemyModel.E_ENEMY_TYPE.COWBOY:
                    prefab = "CowBoy"; 
                    break;
                case EnemyModel.E_ENEMY_TYPE.UAV:
                    prefab = "UavCureAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.CANNON:
                    prefab = "CannonAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.ZOMBIE_NF1:
                    prefab = "N_zombie_nf1Ai";
                    break;
                case EnemyModel.E_ENEMY_TYPE.ZOMBIE_NM1:
                    prefab = "N_zombie_nm1Ai";
                    break;
                case EnemyModel.E_ENEMY_TYPE.ZOMBIE_BOMB:
                    prefab = "N_zombie_bombAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.ZOMBIE_SHEILD:
                    prefab = "N_zombie_sheildAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.ZOMBIE_BOSS1:
                    prefab = "N_zombie_boss1Ai";
                    break;
                case EnemyModel.E_ENEMY_TYPE.ZOMBIE_THROW:
                    prefab = "N_zombie_throwAi";
                    break;
                default:
                    return null;
            }

            // Resources.Load finds the asset by that name, and Instantiate returns a separate
            // copy, so changes made at runtime don't alter the loaded asset.
            UnityEngine.Object obj = Resources.Load(prefab);
            ExternalBehaviorTree go = (ExternalBehaviorTree)UnityEngine.Object.Instantiate(obj);
            return go;
        }

        void CreateOne(string namePath)
        {
            ExternalBehaviorTree go = (ExternalBehaviorTree)UnityEngine.Object.Instantiate(Resources.Load(namePath));
            m_dicTree.Add(namePath, go);
        }
    }
}
