/*
 * Fills the tree's shared "m_allTarget" point list when it is empty. It places one point 1.5 units
 * behind each scene object whose name contains "blindage_", then stores the last point as
 * "m_lastTarget". If the list already holds points, nothing is added.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Player 
{
    [TaskCategory("Role")]
    public class RoleInit : RoleBaseAction {

        SharedVec3List m_allPoints;
        float m_back_distance = 1.5f;
        List<GameObject> m_targetObj = new List<GameObject>();

        public override TaskStatus PlayAction() {


            m_allPoints = Owner.GetVariable("m_allTarget") as SharedVec3List;

            InitAllPoints();

            return TaskStatus.Success;
        }

        void InitAllPoints() {

            GetObjectByContainStr("blindage_");

            // 如果全局路径为空，则自动初始化
            if (m_allPoints.Value.Count == 0) {

                // 如果包含掩体，制作掩体点
                for (int i = 0; i < m_targetObj.Count; i++) {
                    // rotation * Vector3.back gives the object's own backward direction, so an
                    // unrotated object at (4,0,2) yields (4,0,0.5).
                    Vector3 pos = m_targetObj[i].transform.position + m_targetObj[i].transform.rotation * Vector3.back * m_back_distance;
                    m_allPoints.Value.Add(pos);
                }

                // 初始化最后一个点
                if (m_allPoints.Value.Count > 0) {
                    Owner.SetVariableValue("m_lastTarget", m_allPoints.Value[m_allPoints.Value.Count-1]);
                }
            }
        }

        void GetObjectByContainStr(string _str) {
            // FindObjectsOfType returns only active objects, and every name match is appended to
            // m_targetObj.
            var objs = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
            for (int i = 0; i < objs.Length; i++) {
                if (objs[i].name.Contains("" + _str)) {
                    m_targetObj.Add((GameObject)objs[i]);
                }
            }
        }
    }
}
