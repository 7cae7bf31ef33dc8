/*
 * Resolves a hit-scan shot the moment it is spawned and then dresses the impact point. Through
 * CREATE_BULLET, SetDmp stores the shooter and shot counter and runs DoHit at once. DoHit chooses
 * a damage type and layer mask from the shooter, casts through BattleUtil.AttackOnePoint, and then
 * shows an impact, hides the tracer or deactivates the object. PlayEffect, also reachable through
 * SHOW_BULLETEFFECT on this transform, moves the object onto the hit point and spawns effect
 * prefabs and sounds, throttled by the shot counter.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[RequireComponent(typeof(AudioSource))]
public class HitScanBullet : MonoBehaviour
{
    public int[] NoDecalOnTheseLayers;
    protected Transform m_Transform;
    protected Renderer m_Renderer;
    protected bool m_Initialized;
    private object m_attackSource;
    private int m_hitScan;
    private WeaponData m_weapon;
    public  float m_range = 200f;
    /// <summary>
    /// Shot counter that throttles effects in PlayEffect. It stays -1 until SetDmp runs, and
    /// because -1 % 5 and -1 % 10 are both -1, an unset counter lets every throttled effect play.
    /// </summary>
    private int m_attackCount = -1;
    // Use this for initialization
    void Awake()
    {
        vp_TargetEvent<object, int>.Register(this.gameObject, EventName.CREATE_BULLET, SetDmp);
        m_Transform = transform;
        m_Renderer = GetComponent<Renderer>();
        vp_TargetEvent<DamageInfo>.Register(this.transform, EventName.SHOW_BULLETEFFECT, PlayEffect);
    }

    void SetDmp(object attackSource, int attackCount)
    {
        m_attackSource = attackSource;
        m_attackCount = attackCount;
        m_Initialized = true;
        DoHit();
    }

    private void DoHit()
    {
        DamageInfo.DamageType dt;

        if (DamageInfo.IsEnemy(m_attackSource))
        {
            dt = DamageInfo.DamageType.EnemyBullet;
        }
        else if (DamageInfo.IsPlayer(m_attackSource))
        {
            dt = DamageInfo.DamageType.PlayerBullet;
        }
        else
        {
            dt = DamageInfo.DamageType.PartnerBullet;
        }
        int mask;

        // Enemy shots are stopped by the enemy blocker set, and every other shooter by the player
        // blocker set.
        if (DamageInfo.IsEnemy(m_attackSource))
        {
            mask = Layers.Mask.EnemyBlockers;
        }
        else
        {
            mask = Layers.Mask.PlayerBlockers;
        }
        if (DamageInfo.IsEnemy(m_attackSource))
        {
            EnemyModel em = (EnemyModel)m_attackSource;
            // An enemy whose GuidFire is anything but the string "-1" fires only at the Police
            // layer and is first turned toward the player's HitPoint. The rotation is applied
            // before the DamageInfo below takes this transform.
            if (!"-1".Equals(em.GuidFire))
            {
                mask = 1 << Layers.Police;
                PlayerData pd = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
                HitPoint hp = pd.HitPoint;
                transform.LookAt(hp.transform);
            }
        }
        DamageInfo damage = new DamageInfo(m_attackSource, dt, base.transform, 0f);
        BattleUtil.AttackOnePoint(damage, m_range, mask);
        // A hit on a collider with no damageable root shows the impact effect. A hit on a
        // damageable root on the Police, People or Enemy layer only hides the tracer, and other
        // damageable roots get neither.
        if (damage.Hit != null)
        {
            GameObject enemy = ColliderCache.Instance.GetRootDamages(damage.Hit.hit.gameObject);
            if (enemy == null)
            {
                PlayEffect(damage);
            }
            else if (damage.Hit.hit.gameObject.layer == Layers.Police || damage.Hit.hit.gameObject.layer == Layers.People ||
                damage.Hit.hit.gameObject.layer == Layers.Enemy)
            {
                m_Transform.GetComponent<Renderer>().enabled = false;
            }
        }
        else
        {
            // A miss disables the bullet object.
            gameObject.SetActive(false);
        }
        // Runs for hits and misses alike, so the DecalManager receives every bullet.
        DecalManager.Instance.Add(gameObject);
    }

    private void PlayEffect(DamageInfo damage)
    {
        // Places the bullet on the hit point, facing along the surface normal.
        m_Transform.position = damage.Hit.hit_pos;
        m_Transform.rotation = Quaternion.LookRotation(damage.Hit.hit_normal);

        // A random spin of 0 to 359 degrees about the bullet's own forward axis is added only when
        // the hit object's world scale is exactly one.
        if (damage.Hit.hit.transform.lossyScale == Vector3.one)
        {
            m_Transform.Rotate(Vector3.forward, (float)Random.Range(0, 360), Space.Self);
        }
        int layer = damage.Hit.hit.gameObject.layer;
        if (layer == Layers.Enemy)
        {
            m_Transform.GetComponent<Renderer>().enabled = false;
        }
        else if (layer == Layers.Police)
        {
            m_Transform.GetComponent<Renderer>().enabled = false;
        }
        if (layer == Layers.Enemy)
        {
            GameObject enemy = ColliderCache.Instance.GetRootDamages(damage.Hit.hit.gameObject);
            vp_TargetEvent<Transform>.Send(enemy, EventName.ENEMY_HIT_EFFECT, damage.Hit.hit.transform, vp_TargetEventOptions.DontRequireReceiver);
        }
        else if (layer == Layers.Police)
        {
            m_Transform.GetComponent<Renderer>().enabled = false;
        }
        else if (layer == Layers.Sand)
        {
            // Impact prefabs appear only when the counter is a multiple of 5 or negative: counts 5
            // and 10 spawn one, 7 does not. Any layer other than Enemy, Police and Sand, People
            // included, takes the last branch.
            if (m_attackCount % 5 <= 0)
            {
                GameObject go =ResoucesLoading.Instance.Instantiate(ResoucesLoading.EF_SHADAI, m_Transform.position,m_Transform.rotation);
                DecalManager.Instance.AddEffect(go);
            }
        }
        else if (m_attackCount % 5 <= 0)
        {
            GameObject go = ResoucesLoading.Instance.Instantiate(ResoucesLoading.EF_DIMIAN, m_Transform.position,m_Transform.rotation);
            DecalManager.Instance.AddEffect(go);
        }
        
        // Police hits sound only on counts 0, 10, 20 and so on, Enemy hits sound on every call,
        // and other layers stay silent.
        if (layer == Layers.Police)
        {
            if (m_attackCount % 10 <= 0)
            {
                AudioMusicManager.Play3DEffectByID("Bullet_BodyImpact", GetComponent<AudioSource>());
            }
        }
        else if (layer == Layers.Enemy)
        {
            AudioMusicManager.Play3DEffectByID("Bullet_BodyImpact", GetComponent<AudioSource>());
        }
    }
    /// <summary>
    /// Unregistration uses the same keys as Awake: the GameObject for CREATE_BULLET and the
    /// Transform for SHOW_BULLETEFFECT.
    /// </summary>
    private void OnDestroy()
    {
        vp_TargetEvent<object, int>.Unregister(this.gameObject, EventName.CREATE_BULLET, SetDmp);
        vp_TargetEvent<DamageInfo>.Unregister(this.transform, EventName.SHOW_BULLETEFFECT, PlayEffect);
    }
}
