/*
 * Behavior tree action that throws a grenade. OnStart spawns a grenade at the right hand each time
 * the task starts and initialises it with explosion damage and the enemy's item data. OnUpdate
 * then reads m_rpg_target, broadcasts GRENDALERT, plays the throw clip on DownMask, and throws
 * toward the target.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcThrowGrend : Action
    {
        Animator m_animator;
        Vector3 m_target;
        EnemyModel m_enemyModel;
        Transform m_rhand;
        Grenades m_gren;

        public AcThrowGrend()
        {
        }

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
            // The hand transform is cached once and serves as the spawn point on every start.
            m_rhand = m_enemyModel.Rhand.gameObject.transform;
        }

        public override void OnStart()
        {
            // A new grenade object is created on each start, one per run of the task.
            GameObject gren_go = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMYGRENADE, m_rhand.position, Quaternion.Euler(0, 0, 0));
            m_gren = gren_go.GetComponent<Grenades>();
            m_gren.initGrenades(m_rhand.gameObject
                , DamageInfo.DamageType.EnemyExplosion, m_enemyModel.ItemData);
        }

        public override TaskStatus OnUpdate()
        {
            ScanForTarget();
            DoAttack();
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }

        void ScanForTarget()
        {
            m_target = (Owner.GetVariable("m_rpg_target") as SharedVector3).Value;
        }
  
        void DoAttack()
        {
            vp_GlobalEvent.Send(EventName.GRENDALERT);
            m_animator.CrossFade("DownMask.fire_grenade_right4", 0.1f);
            // A zero vector counts as no target: the alert and the animation still happen, but
            // ThrowGrenades is not called.
            if (m_target != Vector3.zero)
            {
                m_gren.ThrowGrenades(m_target);
            }
        }
    }
}
