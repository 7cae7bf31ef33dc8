/*
 * Behavior tree action that puts the enemy into an aiming pose, standing or crouched. It first
 * writes a random m_r_aim offset between -0.3 and 0.3, then chooses the pose. With fire set,
 * crouching is possible only when the current m_nextTarget maps to a Blindage entry whose layer is
 * Layers.Empty, and then with probability shot_crouch. Without fire, it crouches with probability
 * aim_crouch. The choice is stored in m_stand (0 stand, 1 crouch), and the animator crossfades to
 * the pose while clearing both DownMask layers.
 */
using UnityEngine;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcPlayAim : Action
    {
        EnemyModel m_enemyModel;
        Animator m_animator;
        /// <summary>
        /// Inspector switch between the firing rule and the plain aiming rule in PlayAim.
        /// </summary>
        public bool fire = false;
        public int m_rpg;
        SharedDicVec3 m_dicVec3;
        SharedVector3 m_nextTarget;

        public AcPlayAim()
        {

        }

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
            m_dicVec3 = Owner.GetVariable("m_allTargetDic") as SharedDicVec3;
            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
        }

        public override TaskStatus OnUpdate()
        {
            Owner.SetVariableValue("m_r_aim", UnityEngine.Random.Range(-0.3f, 0.3f));
            PlayAim();
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }

        void PlayAim()
        {
            Blindage blindage;
            // The lookup key is the exact Vector3 of the current target. A point missing from
            // m_allTargetDic gives haveVal false, which forces a standing pose when firing.
            bool haveVal = m_dicVec3.Value.TryGetValue(m_nextTarget.Value, out blindage);
            if (fire)
            {
                if (haveVal && blindage.layer == Layers.Empty)
                {
                    // Example: with shot_crouch 0.3, a roll of 0.2 crouches and a roll of 0.7
                    // stands, giving about a 30% crouch chance.
                    float shot_crouch = Random.Range(0f, 1f);
                    if (shot_crouch < m_enemyModel.shot_crouch)
                    {
                        CrouchAim();
                    }
                    else
                    {
                        StandAim();
                    }
                }
                else
                {
                    StandAim();
                }
            }
            else
            {
                // Aiming without fire ignores the target's entry and uses aim_crouch alone.
                float aim_crouch = Random.Range(0f, 1f);
                if (aim_crouch < m_enemyModel.aim_crouch)
                {
                    CrouchAim();
                }
                else
                {
                    StandAim();
                }
            }
        }

        void StandAim()
        {
            // m_stand 0 marks the standing pose for other tasks; CrouchAim writes 1.
            Owner.SetVariableValue("m_stand", 0);
            m_animator.CrossFade("Base Layer.StandingAimed", 0.1f);
            // Both DownMask layers go to their empty state, clearing clips other tasks play there,
            // such as the hit and grenade animations.
            m_animator.CrossFade("DownMask.Empty0", 0.1f);
            m_animator.CrossFade("DownMask2.Empty0", 0.1f);
        }

        void CrouchAim()
        {
            Owner.SetVariableValue("m_stand", 1);
            m_animator.CrossFade("Base Layer.CrouchAimed", 0.1f);
            m_animator.CrossFade("DownMask.Empty0", 0.1f);
            m_animator.CrossFade("DownMask2.Empty0", 0.1f);
        }
    }

}
