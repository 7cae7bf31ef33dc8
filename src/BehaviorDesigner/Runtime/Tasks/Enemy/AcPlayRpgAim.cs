/*
 * Behavior tree action that writes a random m_r_aim offset between -0.3 and 0.3 and blends into
 * the RPG aiming pose, clearing both DownMask layers. Unlike AcPlayAim, it makes no stand or
 * crouch choice and does not write m_stand.
 */
using UnityEngine;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcPlayRpgAim : Action
    {
        EnemyModel m_enemyModel;
        Animator m_animator;
        public bool fire = false;
        public int m_rpg;

        public AcPlayRpgAim()
        {

        }

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
        }

        public override TaskStatus OnUpdate()
        {
            // The offset is drawn again on every run of the task.
            Owner.SetVariableValue("m_r_aim", UnityEngine.Random.Range(-0.3f, 0.3f));
            RpgAim();
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }

        void RpgAim()
        {
            m_animator.CrossFade("Base Layer.RpgAimed", 0.1f);
            m_animator.CrossFade("DownMask.Empty0", 0.1f);
            m_animator.CrossFade("DownMask2.Empty0", 0.1f);
        }
    }

}
