/*
 * Shows or hides the joystick control object and the boss UI together, according to m_bVisible.
 */
using System;
using BehaviorDesigner.Runtime;
using
BehaviorDesigner.Runtime.Tasks;
using UnityEngine;



namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    internal class SetFightUi : Action
    {
        [SerializeField]
        bool m_bVisible = false;
        GameObject m_sceneUI;
        public override void OnStart()
        {
            // The scene UI object is cached in the tree's m_sceneUI variable. It is looked up by
            // name only while that variable is still null, and the result is written back so later
            // runs skip GameObject.Find.
            GameObject temp = (Owner.GetVariable("m_sceneUI") as SharedGameObject).Value;
            if (temp == null)
            {
                m_sceneUI = GameObject.Find("joyStickControl");
                Owner.SetVariableValue("m_sceneUI", m_sceneUI);
            }
            else
            {
                m_sceneUI = temp;
            }
        }
        public override TaskStatus OnUpdate()
        {
            // Both objects get the same state, so true shows the joystick and the boss UI and
            // false hides both.
            m_sceneUI.SetActive(m_bVisible);

            BattleUIManager.Instance.BossUIMgr.gameObject.SetActive(m_bVisible);
            return TaskStatus.Success;
        }
    }

}
