/*
 * Holds one loaded rocket on a character's right hand and launches it. initRPG attaches the
 * launcher, creates a hidden fire effect once, and spawns the projectile prefab matching the
 * damage type, passing it the type and item data through CREATE_RPG. FireRPG sends the projectile
 * its target and shows the fire effect for 0.2 s. RPGDestoryByCustom tears the launcher down and
 * discards the rocket only if it was never fired.
 */
using UnityEngine;

public class RPGGun : MonoBehaviour
{
    private GameObject m_rightHand;
    public bool m_IsFire;
    GameObject m_fireEf;
    private GameObject m_rpgProjectile;
    public bool m_IsRPGFireOut ;
    ItemUseData m_itemData;
    DamageInfo.DamageType m_damageType;
    // Use this for initialization
    void Start()
    {
        transform.localPosition = new Vector3(0, 0, 0);
        transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));

    }

    public void initRPG(GameObject righthand,DamageInfo.DamageType dt, ItemUseData data)
    {
        m_itemData = data;
        m_IsRPGFireOut = false;
        if (righthand != null)
        {
            m_rightHand = righthand;
            transform.parent = m_rightHand.transform;
            transform.localScale = Vector3.one * 0.8f;
            // The fire effect is created once and reused; later calls only hide it. It exists only
            // after a call with a non-null hand, which the repositioning below relies on.
            if (m_fireEf == null)
            {
                m_fireEf = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ROCKET_FIREEF, transform.position, transform.rotation);
                m_fireEf.transform.SetParent(transform);
            }
            m_fireEf.gameObject.SetActive(false);
        }
        else
        {
            LogSystem.Logger.LogWarning("_righthand is null");
        }


        string projectPath = null;
        // Only EnemyExplosion and PlayerExplosion have projectiles; any other type leaves
        // projectPath null, and no rocket is loaded.
        switch (dt)
        {
            case DamageInfo.DamageType.EnemyExplosion:
                projectPath = ResoucesLoading.RPG_PRO_ENEMY;
                break;
            case DamageInfo.DamageType.PlayerExplosion:
                projectPath = ResoucesLoading.RPG_PRO;
                break;
        }
        if (projectPath != null)
        {
            // A rocket still loaded from an earlier call is returned to ResoucesLoading before the
            // new one is spawned.
            if (m_rpgProjectile)
            {
                ResoucesLoading.Instance.Remove(m_rpgProjectile.transform);
            }
            m_rpgProjectile = ResoucesLoading.Instance.Instantiate(projectPath);
            m_rpgProjectile.SetActive(true);
            m_rpgProjectile.transform.SetParent(transform);
            m_rpgProjectile.transform.position = this.transform.position;
            m_rpgProjectile.transform.rotation = this.transform.rotation;
            // Copying the world pose aligns the rocket with the launcher; the fixed local offset
            // then replaces the copied position.
            m_rpgProjectile.transform.localPosition = new Vector3(-0.008f, 0.123f, -0.243f);
            vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(m_rpgProjectile, EventName.CREATE_RPG, dt, m_itemData, vp_TargetEventOptions.DontRequireReceiver);
            m_fireEf.transform.position = m_rpgProjectile.transform.position;
            m_fireEf.transform.rotation = m_rpgProjectile.transform.rotation;
        }
    }

    public void ResetRPGGunPos()
    {
        transform.localPosition = Vector3.zero;
        m_fireEf.transform.localPosition = Vector3.zero;
    }

    public void ResetProjectPos()
    {
        m_rpgProjectile.transform.localPosition = Vector3.zero;
    }

    public void SetflySpeed(float speed)
    {
        if (m_rpgProjectile != null)
        {
            // Does nothing when no rocket is loaded or the rocket has no RPGProjectile component.
            RPGProjectile pc = m_rpgProjectile.GetComponent<RPGProjectile>();
            if (pc != null)
            {
                pc.Speed = speed;
            }

        }
    }

    private void PlayFireEf(object fire)
    {

        bool isFire = (bool)fire;
        m_fireEf.SetActive(isFire);
    }

    public void FireRPG(Vector3 target)
    {
        // Vector3.zero means no target was given, so the aim point is fetched through
        // GETSIGHTPOINT.
        if (target.Equals(Vector3.zero))
        {
            target = vp_GlobalEventReturn<Vector3>.Send(EventName.GETSIGHTPOINT);
        }

        if (m_rpgProjectile)
        {
            PlayFireEf(true);
            vp_TargetEvent<Vector3>.Send(m_rpgProjectile, EventName.RPG_FIRE, target, vp_TargetEventOptions.DontRequireReceiver);
        }

         // Set even when no rocket is loaded.
         m_IsRPGFireOut = true;
 
        TimerUtil.In(0.2f, SetActiveFale);
    }

    public void SetActiveFale()
    {
        PlayFireEf(false);
    }

    public void RPGDestoryByCustom()
    {

        vp_GlobalEvent.Send(EventName.GRENADERBOOM);
        // An unfired rocket is removed along with the launcher; a fired one is left to explode on
        // its own.
        if (!m_IsRPGFireOut)
        {
            RemoveProjectile();
        }
        
         SetActiveFale(); 
        gameObject.SetActive(false);
        m_IsRPGFireOut = false;
    }

    public void RemoveProjectile()
    {
        if (m_rpgProjectile != null)
        {
            ResoucesLoading.Instance.Remove(m_rpgProjectile.transform);
            m_rpgProjectile = null;
        }
    }
}
