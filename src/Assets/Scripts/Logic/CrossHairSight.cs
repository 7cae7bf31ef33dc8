/*
 * Answers two global queries, the aim point and its own UI transform, for as long as it exists,
 * and tracks which enemy sits on the main camera's forward ray. The aim point comes from a ray
 * against the blocker layers. Update casts a second ray on the enemy layer, maps the collider
 * through ColliderCache and sends events only when the sighted enemy changes.
 */
using UnityEngine;

/// <summary>
/// 准心：提供瞄准点，检测准心下的敌人
/// </summary>
public class CrossHairSight : MonoBehaviour
{
    private float m_range = 200f;
    private GameObject m_sightEnemy;
    //拖动时准心的偏移
    private float m_slip;

    void Awake()
    {
        vp_GlobalEventReturn<Vector3>.Register(EventName.GETSIGHTPOINT, GetSightPoint);
        vp_GlobalEventReturn<Transform>.Register(EventName.GETUISLIP, GetUISlip);
    }

    void OnDestroy()
    {
        vp_GlobalEventReturn<Vector3>.Unregister(EventName.GETSIGHTPOINT, GetSightPoint);
        vp_GlobalEventReturn<Transform>.Unregister(EventName.GETUISLIP, GetUISlip);
    }

    Transform GetUISlip()
    {
        return transform;
    }

    public Vector3 GetSightPoint()
    {
        Transform cam = Camera.main.transform;
        RaycastHit hit;
        if (Physics.Raycast(new Ray(cam.position, cam.forward), out hit, m_range, Layers.Mask.PlayerBlockers))
        {
            return hit.point;
        }
        // When nothing is hit within 200 units, the point 200 units straight ahead is returned, so
        // callers always get a position.
        return cam.position + cam.forward * m_range;
    }

    public void aimAssist(bool left)
    {
        m_slip = left ? -10f : 10f;
    }

    void Update()
    {
        // Eases the offset back to 0: with a deltaTime of 0.02 the factor is 0.2, so 10 becomes 8,
        // then 6.4.
        m_slip = Mathf.Lerp(m_slip, 0f, Time.deltaTime * 10f);
        transform.localPosition = new Vector3(m_slip, transform.localPosition.y, transform.localPosition.z);
        if (!Camera.main)
        {
            return;
        }
        Transform cam = Camera.main.transform;
        RaycastHit hit;
        GameObject enemy = null;
        if (Physics.Raycast(new Ray(cam.position, cam.forward), out hit, m_range, 1 << Layers.Enemy))
        {
            enemy = ColliderCache.Instance.GetRoot(hit.collider.gameObject);
        }
        if (enemy != m_sightEnemy)
        {
            // The old enemy gets 0 and the new one 1, and then the global event reports whether
            // any enemy is sighted.
            if (m_sightEnemy)
            {
                vp_TargetEvent<int>.Send(m_sightEnemy, EventName.SIGHTENEMY, 0, vp_TargetEventOptions.DontRequireReceiver);
            }
            if (enemy)
            {
                vp_TargetEvent<int>.Send(enemy, EventName.SIGHTENEMY, 1, vp_TargetEventOptions.DontRequireReceiver);
            }
            vp_GlobalEvent<int>.Send(EventName.SIGHTENEMY, enemy ? 1 : 0);
            m_sightEnemy = enemy;
        }
    }
}
