using UnityEngine;

/// <summary>
/// Function : 得到位置点
/// </summary>
public class CustomPoint : MonoBehaviour
{
    private GameObject m_Prefab;
    private GameObject m_Child;

    //实例化预设体，如果是技能预设的实例化，一开始就得实例化
    public GameObject Attach(GameObject prefab)
    {
        // if we have a reference we need to clean up 
        if (m_Prefab != prefab)
        {
            m_Prefab = prefab;
            if (m_Child != null)
                Destroy(m_Child);
            if (m_Prefab != null)
            {
                // create our new child prefab
                Transform t = transform;
                m_Child = Instantiate(m_Prefab, t.position, t.rotation) as GameObject;
                Transform tc = m_Child.transform;

                // After parenting, the local transform is reset so the child sits exactly on this
                // point whatever the prefab's own transform is.
                tc.parent = t;
                tc.localPosition = Vector3.zero;
                tc.localRotation = Quaternion.identity;
                tc.localScale = Vector3.one;
            }
        }

        return m_Child;
    }
}
