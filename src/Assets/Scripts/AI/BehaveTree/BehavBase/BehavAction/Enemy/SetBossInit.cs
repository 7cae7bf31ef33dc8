/*
 * Starts a boss fight. It initialises the boss health bar with the model's HP and name, plays a
 * warning sound, enables the animator and sends a crouch event. It then shows the BossWarn UI,
 * loading it from Resources on the first run. A timer hides the warning after m_delay seconds (1.5
 * by default). For a BOSSSHOOTER it also hides the first child of its RPG gun.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using UnityEngine;
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;

    [TaskCategory("Enemy")]
    class SetBossInit : Action
    {
        Transform m_warn;
        [SerializeField]
        float m_delay = 1.5f;

        EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            BattleUIManager.Instance.BossUIMgr.KingBlood.Init(m_enemyModel.enemy_HP, m_enemyModel.enemy_name);
            AudioMusicManager.Play3DEffectByID("BOSS_warning", m_enemyModel.Audio);
            m_enemyModel.Animator.enabled = true;
            vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
            m_warn = BattleUIManager.Instance.transform.parent.Find("BossWarn");
            // Found by name under the battle UI's parent, so a warning made on an earlier run is
            // reused instead of created again; the name is set below for that lookup.
            if (m_warn == null)
            {
                GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("battleui/BossWarn"));
                m_warn = obj.transform;
                m_warn.name = "BossWarn";
                m_warn.SetParent(BattleUIManager.Instance.transform.parent);
                // SetParent keeps the world placement by default, so the scale and anchored
                // position are reset after parenting.
                RectTransform rect = m_warn as RectTransform;
                rect.localScale = Vector3.one;
                rect.anchoredPosition3D = Vector3.zero;
            }
            else
            {
                m_warn.gameObject.SetActive(true);
            }
            // The GameObject goes to the timer as its argument and is only deactivated, so the
            // same object can be shown again next time.
            TimerUtil.In(m_delay, Destroy, m_warn.gameObject);
            SpecialCtl();
            return TaskStatus.Success;
        }

        void SpecialCtl()
        {
            if (m_enemyModel.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.BOSSSHOOTER)
            {
                Transform rpg = m_enemyModel.RpgGun.transform;
                Transform warn = rpg.GetChild(0);
                warn.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only deactivates the object passed in; nothing is destroyed.
        /// </summary>
        void Destroy(object obj)
        {
            GameObject t = (GameObject)obj;
            t.SetActive(false);
        }

    }
}
