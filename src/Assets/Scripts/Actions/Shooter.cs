/*
 * Fires weapons for enemies and cannon items. SetWeaponData must be called first: it takes the
 * weapon data from the attack source, derives the firing interval, and builds the muzzle flash and
 * tracer under the MuzzleFlashOwer child. Fire then plays the fire sound and spawns pooled
 * bullets, each step either at once or after its delay through TimerUtil. ShowEffect, ShowLaser
 * and ShowFireEffect store an attack count that is passed to the flash and laser owners and
 * stamped onto each bullet spawned later.
 */
using UnityEngine;
using System;
using LogSystem;

[RequireComponent(typeof(AudioSource))]
public class Shooter : MonoBehaviour
{
	/// <summary>
	/// Seconds between shots, replaced by 1 / Weapon_fire_rate in SetWeaponData.
	/// </summary>
	private float ProjectileFiringRate = 0.3f;
	private int ProjectileCount = 1;
	private float ProjectileSpawnDelay;
	private float ProjectileSpread;
	
	public Vector2 SoundFirePitch = new Vector2(1, 1);
	public float SoundFireDelay ;

	private MuzzleFlashOwer m_flash;
	private LaserOwer m_laser;
	private WeaponData m_weaponData;
	protected AudioSource m_Audio;
	public AudioSource Audio{get{return m_Audio;}}

	private GameObject m_MuzzleFlash;
	private GameObject m_line;
	/// <summary>
	/// Stays -1 until one of the Show methods sets it, and is passed to every bullet through
	/// CREATE_BULLET.
	/// </summary>
	private int m_attackCount = -1;
	private object m_attackSource;


	private void Awake(){
		m_Audio=GetComponent<AudioSource>();
	}

	private void Start(){
		Audio.playOnAwake=false;
		Audio.dopplerLevel=0;
	}
	public void SetWeaponData(object attackSource){
		this.m_attackSource = attackSource;
		// Enemy sources supply EnemyModel weapon data and player items supply Cannon weapon data;
		// any other source leaves m_weaponData unchanged.
		if(DamageInfo.IsEnemy(m_attackSource)){
			this.m_weaponData=(((EnemyModel)m_attackSource).WeaponData);
		}else if(DamageInfo.IsPlayerItem(m_attackSource)){
			this.m_weaponData=(((Cannon)m_attackSource).WeaponData);
		}
		
		// For example, a Weapon_fire_rate of 5 gives a 0.2 s interval.
		this.ProjectileFiringRate = 1.0f / (float)m_weaponData.Weapon_fire_rate;
		// Caps the spawn delay at 0.1 s below the interval. With a 0.2 s interval the cap is 0.1
		// s, and the starting delay of 0 stays 0.
		this.ProjectileSpawnDelay =Mathf.Min(ProjectileSpawnDelay,this.ProjectileFiringRate-0.1f);
		m_laser = GetComponentInChildren<LaserOwer>();
		m_flash = GetComponentInChildren<MuzzleFlashOwer>();
		// The flash and tracer are built on the first call only and reused on later calls, even
		// when the weapon data has changed.
		if (m_MuzzleFlash == null) {
            //the effect is wrong,so change some
            if (m_weaponData.FireEffect == null || m_weaponData.FireEffect.Equals("-1") || m_weaponData.FireEffect.Equals(string.Empty))
            {
                // The fallback effect name is written back into the weapon data, so later reads
                // see it too.
                m_weaponData.FireEffect = "ef_diren_gongji";
            }
			// Loads from the Resources effect folder; the MuzzleFlashOwer child must exist, since
			// its transform places the flash.
			this.m_MuzzleFlash = Instantiate(Resources.Load("effect/"+m_weaponData.FireEffect)  ,m_flash.transform.position, m_flash.transform.rotation) as GameObject;
			this.m_MuzzleFlash.name = transform.name+"MuzzleFlash";
			this.m_MuzzleFlash.transform.parent = m_flash.transform;
			this.m_flash.SetMuzzleFlash();
		}
		this.m_MuzzleFlash.SetActive(false);
		if(this.m_line==null){
			this.m_line = Instantiate(Resources.Load("effect/BulletLine"),m_flash.transform.position, m_flash.transform.rotation) as GameObject;
			m_line.transform.parent = m_flash.transform;
		}
		this.m_line.SetActive(false);
	}
	
	public void Fire()
	{
		// A delay of 0 plays the sound now; any other value schedules it.
		if (SoundFireDelay == 0) PlayFireSound();
		else TimerUtil.In(SoundFireDelay, PlayFireSound);
		
		if (ProjectileSpawnDelay == 0) SpawnProjectiles();
		else TimerUtil.In (ProjectileSpawnDelay, SpawnProjectiles);
	}
	protected virtual void PlayFireSound(){
		if(null!=m_weaponData){
			AudioMusicManager.Play3DEffectByID(m_weaponData.sound_fire,GetComponent<AudioSource>());
		}
	}
	protected virtual void SpawnProjectiles()
	{
        
		for (int i = 0; i < ProjectileCount; i++)
		{                 
			// The spread rotation is based on the flash transform, so bullets leave from the
			// muzzle.
			Quaternion spawnRotation = WeaponData.GetRandomRotation(m_weaponData,m_flash.transform.rotation);
			GameObject projectile;
            // Enemy sources take bullets from the enemy pool; every other source takes player
            // bullets.
            if (DamageInfo.IsEnemy(m_attackSource))
            {
                projectile=ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMY_BULLET, m_flash.transform.position, spawnRotation);
            }
            else
            {
                projectile=ResoucesLoading.Instance.Instantiate(ResoucesLoading.PLAYER_BULLET, m_flash.transform.position, spawnRotation);
           }
            // The bullet learns its source and attack count before it is rolled and spread.
            vp_TargetEvent<object,int>.Send(projectile,EventName.CREATE_BULLET,m_attackSource,m_attackCount,vp_TargetEventOptions.DontRequireReceiver);
            projectile.transform.Rotate(0, 0, (float)UnityEngine.Random.Range(0, 360));
            projectile.transform.Rotate(0, UnityEngine.Random.Range(-ProjectileSpread, ProjectileSpread), 0);

            if (i == 0)
			{
				ShowInstantBulletPrefab();
			}
		}
	}
    
	protected virtual void ShowInstantBulletPrefab()
	{
		// The tracer is shown only if it exists and is inactive, and it is aligned with the flash
		// transform rather than aimed at a computed target.
		if((bool)m_line && !m_line.activeSelf){
            
			RaycastHit hit;
			Ray ray=new Ray(this.transform.position,this.transform.forward);
			// The hit test starts at this object's transform and reaches 600 units against bullet
			// blockers.
			bool isRayHit=Physics.Raycast(ray,out hit,600,Layers.Mask.BulletBlockers);
			m_line.SetActive(true);
			
			m_line.transform.position=m_flash.transform.position;
			m_line.transform.rotation = m_flash.transform.rotation;
			if(isRayHit){
				vp_TargetEvent<Vector3>.Send(m_line,EventName.PROJECTEND,hit.collider.gameObject.transform.position, vp_TargetEventOptions.DontRequireReceiver);
			}
		}
	}
	public void ShowEffect(int attackCount){
		// The count is stored for later bullets and also sent to the flash and laser owners, each
		// only if present.
		m_attackCount = attackCount;
		if((bool)m_flash){
			m_flash.Shoot(m_attackCount);
		}
		if((bool)m_laser){
			m_laser.Shoot(m_attackCount);
		}
	}
	public void ShowLaser(int _show){
		m_attackCount = _show;
		if((bool)m_laser){
			m_laser.Shoot(m_attackCount);
		}
	}
	public void ShowFireEffect(int _show){
		m_attackCount = _show;
		if((bool)m_flash){
			m_flash.Shoot(m_attackCount);
		}
	}

}
