/*
 * Drives the player's gun firing. Fire spawns pooled player bullets from the gun transform, points
 * a laser and a tracer line at the aim point, and shows the muzzle flash. Start must run first: it
 * finds the gun transform under the main camera and the fire point under the Police role, builds
 * the flash, tracer and laser objects, and lets InitByData swap effects by the weapon's spark
 * type. Player data is fetched again through the GETPLAYERDATA global event on each shot rather
 * than kept. The LASTBULLET event, registered in Awake and removed in OnDestroy, hides the tracer
 * and laser.
 */
using UnityEngine;

public class Shoot : MonoBehaviour
{	
	/// Projectile being shot by the emitter
	public GameObject ProjectilePrefab ;
	/// Number of projectiles being shot at a time
	private int ProjectileCount = 1;
	/// Amount of error on angle (useful for spray type weapons)
	private float ProjectileSpread ;
	/// Muzzle flash object
	public GameObject MuzzleFlashPrefab ;
	

	public GameObject BulletPrefab ;

	/// <summary>
	/// Tracer line drawn every spark_rate-th bullet; it is shown only while inactive, so a shot
	/// made while it is still active draws no new tracer.
	/// </summary>
	private GameObject m_line ;
	/// <summary>
	/// Laser beam parented to the fire point and aimed at the target on each shot of a ballistic
	/// weapon.
	/// </summary>
	private GameObject m_Whiteline ;
	private GameObject m_Bullet ;
    protected GameObject m_MuzzleFlash;
	protected Transform gun ;
	protected Transform fire;
    /// <summary>/// 开枪次数
    public int m_shootCount;
	/// Muzzle flash
	public GameObject MuzzleFlash
	{
		get { return m_MuzzleFlash; }
	}
	
	private GameDefine.RoleActionType m_ShooterOwner ;
	public GameDefine.RoleActionType ShooterOwner {
		get{ return this.m_ShooterOwner;}
		set{m_ShooterOwner = value;}
	}

	private PlayerData m_playerData ;

	private void Start() 
	{
        m_shootCount = 0;
		m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA) ;
        // The Main Camera and Police objects must exist and carry these components, because the
        // steps below read fire and gun without null checks.
        FPSCameraController roleTest = GameObject.Find("Main Camera").GetComponent<FPSCameraController>();
        MuzzleFlashOwer muzzleFlashOwner = roleTest.transform.GetComponentInChildren<MuzzleFlashOwer>();
        if (null != muzzleFlashOwner) {
            gun = muzzleFlashOwner.transform;
        }

        RoleController roleController = GameObject.Find("Police").GetComponent<RoleController>();
        MuzzleFireOwer muzzleFireOwner = roleController.transform.GetComponentInChildren<MuzzleFireOwer>();
        if (null != muzzleFireOwner) {
            fire = muzzleFireOwner.transform;
        }
        if (MuzzleFlashPrefab != null) {
            // The flash starts inactive under the fire point and is only switched on by
            // ShowMuzzleFlash or Activate.
            m_MuzzleFlash = (GameObject)Instantiate(MuzzleFlashPrefab, fire.position, fire.rotation);
            m_MuzzleFlash.name = transform.name + "fireEffect";
            m_MuzzleFlash.transform.parent = fire;
            m_MuzzleFlash.SetActive(false);
        }
		// Runs after the default flash exists, so spark types 2 and 3 can put their own flash in
		// its place.
		InitByData ();
       
        // Skipped when InitByData has already built a tracer for spark type 1 or 2.
        if (m_line == null)
            m_line = Instantiate(Resources.Load("effect/BulletLine"), fire.position, gun.rotation) as GameObject;
        if (m_Whiteline == null)
            m_Whiteline = Instantiate(Resources.Load("effect/Laser_Player")) as GameObject;
        m_Whiteline.transform.parent = fire;
        m_Whiteline.SetActive(true);
        if (BulletPrefab != null) {
            this.m_Bullet = Instantiate(BulletPrefab);
            this.m_Bullet.transform.SetParent(fire);
            this.m_Bullet.transform.localPosition = Vector3.zero;
            this.m_Bullet.SetActive(false);

        }
    }

	private void Awake(){
		vp_GlobalEvent.Register (EventName.LASTBULLET,EventLastbullet);
	}

	private void OnDestroy(){
		vp_GlobalEvent.Unregister (EventName.LASTBULLET,EventLastbullet);
	}
	public void InitByData(){
		// Spark type 1 uses the white tracer, type 2 a blue tracer with its own flash, and type 3
		// changes only the flash; any other value keeps the objects built in Start.
		switch ((int)m_playerData.WeaponData.spark_type) {
		case 1:
			// Rebuilds the flash, tracer and laser unless a flash exists whose name is exactly
			// fireEffect.
			if(m_MuzzleFlash==null||!m_MuzzleFlash.name.Equals("fireEffect")){
                    m_MuzzleFlash = (GameObject)Instantiate(MuzzleFlashPrefab, fire.position, fire.rotation);
					m_MuzzleFlash.name = transform.name + "fireEffect";
					m_MuzzleFlash.transform.parent = fire;
					m_MuzzleFlash.SetActive(false);
					m_line = Instantiate(Resources.Load("effect/bulletlineWhite"), fire.position, gun.rotation) as GameObject;
					m_Whiteline = Instantiate(Resources.Load("effect/Laser_Player")) as GameObject;
					m_Whiteline.transform.parent = fire;
					m_Whiteline.SetActive (true);
			}
			break;
		case 2:
                m_MuzzleFlash = Instantiate(Resources.Load("effect/ef_juese_gongji_lanse"), fire.position, fire.rotation) as GameObject;
                m_MuzzleFlash.name = transform.name + "ef_juese_gongji_lanse";
                m_MuzzleFlash.transform.parent = fire;
                m_MuzzleFlash.SetActive(false);
				m_line = Instantiate(Resources.Load("effect/bulletlineblue"), fire.position, gun.rotation) as GameObject;
				m_Whiteline = Instantiate(Resources.Load("effect/Laser_Player")) as GameObject;
				m_Whiteline.transform.parent = fire;
				m_Whiteline.SetActive (true);
			break;
        case 3:
                m_MuzzleFlash = Instantiate(Resources.Load("effect/ef_m004_nz_fire"), fire.position, fire.rotation) as GameObject;
                m_MuzzleFlash.name = transform.name + "ef_m004_nz_fire";
                m_MuzzleFlash.transform.parent = fire;
                m_MuzzleFlash.SetActive(false);
            break;
        default:
			break;
		}
	
	}

	/// <summary>
	/// Handler for LASTBULLET; it expects Start to have created both the tracer and the laser.
	/// </summary>
	private void EventLastbullet(){
		m_line.SetActive (false);
		m_Whiteline.SetActive (false);
	}
	
	/// <summary>
	/// Fires the weapon
	/// </summary>
	public void Fire()
	{
		// Bullets and tracer come first, then the flash for the same shot.
		SpawnProjectiles();
		ShowMuzzleFlash();
	}

    protected virtual void ShowMuzzleFlash()
    {
        PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        // Knives never show a flash, and nothing is shown when no flash object was built.
        if (playerData.WeaponData.wpn_type == (int)GameDefine.EN_WPN_TYPE.E_KNIFE)
        {
            return;
        }
        if (m_MuzzleFlash == null)
        {
            return;
        }
        m_MuzzleFlash.SetActive(true);
    }

	protected virtual void SpawnProjectiles()
	{
		PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA) ;
		for (int i = 0; i < ProjectileCount; i++) 
		{
			if (ProjectilePrefab != null) 
			{
                HeroWeaponData data = playerData.WeaponData;
                Quaternion spawnRotation=gun.rotation;
                // The first three shots (count 0 to 2) fly straight along the gun; from the fourth
                // on, GetRandomRotation scatters the direction. m_shootCount is not incremented in
                // this class.
                if (m_shootCount > 2){
                    spawnRotation=HeroWeaponData.GetRandomRotation(data, gun.rotation);
				}
                GameObject projectile=ResoucesLoading.Instance.Instantiate(ResoucesLoading.PLAYER_BULLET,gun.position,spawnRotation);

                // A random roll about the forward axis, followed by the yaw spread.
                projectile.transform.Rotate(0, 0, (float)Random.Range(0, 360));
				projectile.transform.Rotate(0, Random.Range(-ProjectileSpread, ProjectileSpread), 0);
				// CREATE_BULLET gives the new bullet the player data and an attack count of 0, and
				// no receiver is required.
				vp_TargetEvent<object,int>.Send(projectile,EventName.CREATE_BULLET,playerData,0,vp_TargetEventOptions.DontRequireReceiver);
				if(i==0)
				{
					//最第一发显示子弹白线特效
                    Vector3 shootTarget =GetTargetPosition(gun.transform);
					ShowBulletWhiteLinePrefab (shootTarget);
					ShowInstantBulletPrefab (shootTarget);
				}
			}
		}
	}

	protected virtual void ShowBulletWhiteLinePrefab(Vector3 _targetposition)
	{
		m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA) ;
		// A weapon with is_ballistic 0 shows no laser.
		if(m_playerData.WeaponData.is_ballistic==0){
			return;
		}
		if(m_Whiteline!=null)
		{	
			PlayerLaser LaserComponent=m_Whiteline.GetComponent<PlayerLaser>();
			LaserComponent.Shoot(true);
			m_Whiteline.SetActive(true);
			m_Whiteline.transform.position=fire.transform.position;
			m_Whiteline.transform.forward=(_targetposition-m_Whiteline.transform.position).normalized;

		}
	}
    
	protected virtual void ShowInstantBulletPrefab(Vector3 _targetposition)
	{
		m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
		
		// A tracer appears only when the current bullet count is a multiple of spark_rate. With
		// spark_rate 3, counts 30, 27 and 24 draw one, and 29 and 28 do not.
		if(vp_GlobalEventReturn<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>.Send(EventName.GETCURRENTBULLET)%m_playerData.WeaponData.spark_rate!=0){
			return;
		}
        if (null != m_line && !m_line.activeSelf)
        {
            RaycastHit hit;
			// This hit test starts at this object's own transform rather than the fire point and
			// reaches 600 units against bullet blockers.
			Ray ray=new Ray(this.transform.position,this.transform.forward);
			bool isRayHit=Physics.Raycast(ray,out hit,600,Layers.Mask.BulletBlockers);
            m_line.SetActive(true);
            m_line.transform.position = fire.transform.position;
            Vector3 point = _targetposition;
            m_line.transform.forward = (point - m_line.transform.position).normalized;
            // The tracer starts 2 units ahead of the fire point, along its aim.
            m_line.transform.position += m_line.transform.forward * 2;
			// PROJECTEND receives the position of the struck object's transform, not the exact hit
			// point.
			if(isRayHit)
			{vp_TargetEvent<Vector3>.Send(m_line, EventName.PROJECTEND,hit.collider.gameObject.transform.position, vp_TargetEventOptions.DontRequireReceiver);}
            
        }
	}

	/// <summary>
	/// Activate and Deactivate only toggle the flash when one exists.
	/// </summary>
	protected void Activate()
	{
        if (m_MuzzleFlash != null) { 
        m_MuzzleFlash.gameObject.SetActive(true);
        }
    }

    protected void Deactivate()
	{
        if (m_MuzzleFlash != null)
        {
            m_MuzzleFlash.gameObject.SetActive(false);
        }
    }

		
	/// <summary>
	/// 获取射线始末点
	/// </summary>
	/// <returns>The target position.</returns>
	/// <param name="_tr">Tr.</param>
	private Vector3 GetTargetPosition(Transform _tr)
	{
		
		RaycastHit hit;
		Ray ray=new Ray(_tr.position,_tr.forward);
        // Casts 600 units along the transform. A hit on the RPG layer is ignored and, like a miss,
        // yields the point 300 units out; for example, a gun at the origin facing +Z gives (0, 0,
        // 300).
        bool isRayHit=Physics.Raycast(ray,out hit,600,Layers.Mask.PlayerBlockers);
		if(isRayHit)
		{
            if (hit.collider.gameObject.layer == Layers.RPG)
            {
                return ray.GetPoint(300);
            }
            return hit.point;
        }
        return ray.GetPoint(300);
	}
}
