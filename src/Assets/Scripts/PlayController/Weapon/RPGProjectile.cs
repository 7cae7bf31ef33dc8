/*
 * Flies a rocket and blows it up. CREATE_RPG delivers SetData, which stores the damage type and
 * item data and records the start position. RPG_FIRE delivers Fire, which detaches the rocket,
 * aims it at the target and starts movement. Update then moves it each frame and explodes it on
 * the first of three conditions: leaving a 150-unit radius around the start, a cast hit within 2
 * units, or coming within 2 units of the target.
 */
using UnityEngine;

public class RPGProjectile : MonoBehaviour
{
    DamageInfo.DamageType m_damageType;
    private Transform m_transform;
    bool m_IsFire;
    Vector3 m_pos;
    RPGTail m_RPGTail;
    Vector3 m_target;
    ItemUseData m_itemData;
    /// <summary>
    /// Measured from the position recorded in SetData, not from where Fire ran. At the default
    /// speed of 50 units per second, the limit is reached after 3 seconds.
    /// </summary>
    float m_CheckDistence = 150;
    float speed = 50;

    public float Speed
    {
        set
        {
            speed = value;
        }
    }

    void Awake()
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Register(this.gameObject, EventName.CREATE_RPG, SetData);
        vp_TargetEvent<Vector3>.Register(this.gameObject, EventName.RPG_FIRE, Fire);
    }

    void OnDestroy()
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Unregister(this.gameObject, EventName.CREATE_RPG, SetData);
        vp_TargetEvent<Vector3>.Unregister(this.gameObject, EventName.RPG_FIRE, Fire);
    }

    // Use this for initialization
    void Start()
    {
        // m_transform is assigned only in SetData, so CREATE_RPG must arrive before Start, as it
        // does when RPGGun sends it right after spawning. The indexer needs at least one RPGTail
        // child, inactive ones included.
        m_RPGTail = m_transform.GetComponentsInChildren<RPGTail>(true)[0];
        if (m_RPGTail)
        {
            m_RPGTail.SetActivity(false);
        }
    }

    private void SetData(DamageInfo.DamageType damageType , ItemUseData data)
    {
        m_damageType = damageType;
        m_IsFire = false;
        m_itemData = data;
        m_transform = transform;
        m_pos = m_transform.position;
        if (m_RPGTail)
        {
            m_RPGTail.SetActivity(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_IsFire)
        {
            m_transform.position += m_transform.forward * Time.deltaTime * speed;

            float checkDis = Vector3.Distance(m_transform.position, m_pos);
            if (checkDis > m_CheckDistence)
            {
                DoExplosion(m_transform.position);
                return;
            }
            Vector3 target = GetTargetByRay();
            // Vector3.zero is the no-hit answer from GetTargetByRay.
            if (target != Vector3.zero)
            {
                float dis = Vector3.Distance(m_transform.position, target);
                // Casts reach 5 units, so a hit between 2 and 5 units ahead is checked again in
                // later frames until the rocket is closer.
                if (dis < 2)
                {
                    m_IsFire = false;
                    DoExplosion(target);
                    return;
                }
            }

            float dis1 = Vector3.Distance(m_transform.position, m_target);
            if (dis1 < 2)
            {
                DoExplosion(m_target);
                return;
            }
        }
    }

    private Vector3 GetTargetByRay()
    {
        Vector3 result = Vector3.zero;
        RaycastHit hit;
        Ray canMoveRay = new Ray(m_transform.position, m_transform.forward);
        // Enemy rockets test 5 units ahead against the enemy blocker set. Other rockets first
        // sphere-cast with radius 1.2 over 0.1 units for the Enemy layer, and only then ray-test 5
        // units against the player blocker set.
        if (m_damageType == DamageInfo.DamageType.EnemyExplosion)
        {
            int layermask = Layers.Mask.EnemyBlockers;
            if (Physics.Raycast(canMoveRay, out hit, 5.0f, layermask))
            {
                result = hit.point;
            }
        }
        else
        {
            int layermask = 1 << Layers.Enemy;
            if (Physics.SphereCast(canMoveRay, 1.2f, out hit, 0.1f, layermask))
            {
                result = hit.point;
            }
            else
            {
                layermask = Layers.Mask.PlayerBlockers;
                if (Physics.Raycast(canMoveRay, out hit, 5.0f, layermask))
                {
                    result = hit.point;
                }
            }
        }
        return result;
    }

    public void Fire(Vector3 _target)
    {
        ResoucesLoading.Instance.RestParent(transform);
        m_target = _target;
        m_IsFire = true;
        // Faces the target before stepping 0.5 units along the new forward, so the first step is
        // toward the target.
        m_transform.forward = (_target - m_transform.position).normalized;
        m_transform.position += m_transform.forward * 0.5f;
        m_RPGTail.SetActivity(true);
    }

    private void DoExplosion(Vector3 v)
    {
        if (v.Equals(Vector3.zero))
        {
            v = transform.position;
        }

        // The explosion is requested from listeners on this object, which receive the damage type
        // and item data; the rocket is then removed.
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(gameObject, EventName.EXPLOSION_CREATE, m_damageType, m_itemData, vp_TargetEventOptions.DontRequireReceiver);
        vp_GlobalEvent.Send(EventName.GRENADERBOOM);
        DestoryRPG();
        
    }

    public void DestoryRPG()
    {
        // Clearing m_IsFire stops Update from moving a removed rocket.
        m_IsFire = false;
        ResoucesLoading.Instance.Remove(transform);
    }
}
