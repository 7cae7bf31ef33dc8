/*
 * Stores the target and turns the first Camera on this object or its children to face it once; the
 * camera does not follow later movement.
 */
using UnityEngine;

//引导特写：特写相机对准目标
public class CloseUpManager : MonoBehaviour
{
    private Transform m_target;

    public void StartCloseUp(Transform target)
    {
        m_target = target;
        Camera closeUpCamera = GetComponentInChildren<Camera>();
        if (closeUpCamera != null)
        {
            closeUpCamera.transform.LookAt(m_target);
        }
    }
}
