/*
 * Flies a rocket projectile from launch to explosion. Awake registers SetData for CREATE_RPG and
 * FireShrapnel for RPG_FIRE on this object, and ShrapnelGun sends both. SetData records the launch
 * point; FireShrapnel detaches the rocket, points it at the target with a random tilt and sets
 * m_IsFire. While m_IsFire is set, Update moves it forward, steers it toward an enemy target for a
 * short time, and explodes it on a close hit, on reaching the target, or after 150 units of
 * travel. An explosion returns it to the pool and resets the aim timer for reuse.
 */
using UnityEngine;

public class Shrapnel : MonoBehaviour {

	private DamageInfo.DamageType m_damageType;
	private Transform m_transform;

	public bool m_IsFire = false;
	private Vector3 m_pos;

	private RPGTail m_RPGTail;
	private Vector3 m_target;

	private ItemUseData m_itemData;
	/// <summary>
	/// Maximum distance from the launch point before the rocket explodes on its own.
	/// </summary>
	private float m_CheckDistence=150f;
	/// <summary>
	/// Distance from launch that must be passed before homing begins.
	/// </summary>
	private float m_ChangeDis=4f;
	/// <summary>
	/// Total seconds of frame time that may be spent steering toward the enemy.
	/// </summary>
	private float m_AimTime=0.5f;

	private float m_AimTimeCount = 0;


	private void Awake(){
		m_transform= this.transform;
		vp_TargetEvent<DamageInfo.DamageType,ItemUseData>.Register(this.gameObject,EventName.CREATE_RPG,SetData);
		vp_TargetEvent<Vector3>.Register (this.gameObject,EventName.RPG_FIRE,FireShrapnel);
	}

	private void OnDestroy(){
	}
	private void SetData(DamageInfo.DamageType damageType,ItemUseData data){
		this.m_damageType = damageType;
		this.m_IsFire = false;
		this.m_itemData = data;
		m_transform=transform;
		m_pos=this.m_transform.position;
		if(m_RPGTail)
			m_RPGTail.SetActivity (false);
	}




	// Use this for initialization
	private void Start () {
		// Takes the first RPGTail, inactive ones included, so the rocket needs at least one such
		// child.
		m_RPGTail= m_transform.GetComponentsInChildren<RPGTail>(true)[0];

		if(m_RPGTail)
			m_RPGTail.SetActivity (false);
		
	}

	public void FireShrapnel(Vector3 _target){
        ResoucesLoading.Instance.RestParent(transform);
		AudioMusicManager.PlayEffectByID("fight_rocket",GetComponent<AudioSource>(),0f,false);
		this.m_target = _target;
		this.m_IsFire = true;
		
		//随机一个发射角度
		this.m_transform.forward=(_target-m_transform.position).normalized;
		// The integer Random.Range excludes 4, so it picks one of three tilts: 40 degrees about
		// right, or plus or minus 10 degrees about up followed by 30 about right.
		switch(Random.Range(1,4)){
		case 1:this.m_transform.Rotate(this.m_transform.right,40);break;
		case 2:this.m_transform.Rotate(this.m_transform.up,10);this.m_transform.Rotate(this.m_transform.right,30);break;
		case 3:this.m_transform.Rotate(this.m_transform.up,-10);this.m_transform.Rotate(this.m_transform.right,30);break;
		default:this.m_transform.Rotate(this.m_transform.right,40);break;
		}
		// Moves the rocket 0.5 units ahead along the new heading.
		this.m_transform.position+=this.m_transform.forward*0.5f;
		this.m_RPGTail.SetActivity (true);
	}

	private void RotateToTargetStep(){
		// Aims straight at enemy target 2 from GameModeManager, or at the world origin when there
		// is none.
		Transform enemyTarget=GameModeManager.Instance.GetEnemyTarget(2);
		Vector3 tempTarget=Vector3.zero;
		if(enemyTarget)
			tempTarget=enemyTarget.position;
		m_transform.forward=(tempTarget-m_transform.position).normalized;
	}

	// Update is called once per frame
	void Update () {
		if(m_IsFire)
		{
			// Moves 10 units per second.
			this.m_transform.position+=this.m_transform.forward*Time.deltaTime*10;
			float dis= Vector3.Distance(this.m_transform.position,m_pos);
			if(dis > this.m_CheckDistence)
			{
                DoExplosion(m_transform.position);
				return;
			}
			CheckChangeDistance(this.m_ChangeDis);
			Vector3 hitPoint=GetTargetByRay();
			// Vector3.zero stands for no hit in GetTargetByRay.
			if(Vector3.zero!=hitPoint)
			{
				var disTemp=Vector3.Distance(this.m_transform.position,hitPoint);
				if(disTemp<1)
				{
					this.m_IsFire=false;
					DoExplosion(hitPoint);
					return;
				}
			}
			float disEnd= Vector3.Distance(this.m_transform.position,m_target);
			if(disEnd<1)
			{
				DoExplosion(m_target);
				return;
			}
		}
	}
	public void CheckChangeDistance(float _dis)
	{
		float dis= Vector3.Distance(this.m_transform.position,m_pos);
		// Homing runs only past 4 units from launch and stops once 0.5 s of frame time have been
		// spent steering, which is about 30 frames at 60 fps.
		if(dis > _dis && (m_AimTime > m_AimTimeCount))
		{
			m_AimTimeCount += Time.deltaTime;
			RotateToTargetStep();
		}
	}
	private Vector3 GetTargetByRay()
	{
		RaycastHit hit;
		Ray ray=new Ray(this.m_transform.position,this.m_transform.forward);
		Vector3 result=Vector3.zero;
		int tmpLayerMask;
		bool isRayHit;
		// Enemy rockets cast 5 units against enemy blockers. Player rockets sphere-cast with
		// radius 1.2 a short way against the Enemy layer, then cast 5 units against player
		// blockers.
		if(m_damageType==DamageInfo.DamageType.EnemyExplosion)
		{
			tmpLayerMask = Layers.Mask.EnemyBlockers;
			isRayHit=Physics.Raycast(ray,out hit,5,tmpLayerMask);
		}
		else
		{
			tmpLayerMask = 1 << Layers.Enemy;
			isRayHit=Physics.SphereCast(ray, 1.2f, out hit,0.1f, tmpLayerMask);
			if(!isRayHit)
			{
				//RayCast for Environment Blockers.
				tmpLayerMask = Layers.Mask.PlayerBlockers;
				isRayHit=Physics.Raycast(ray,out hit,5,tmpLayerMask);
			}
		}
		
		if(isRayHit)
		{
			result=hit.point;
		}
		return result;
	}
	
	private void DoExplosion(Vector3 v){
		if(v.Equals(Vector3.zero)){
			v=this.transform.position;
		}
		// EXPLOSION_CREATE is sent to this object with the damage type and item data.
		vp_TargetEvent<DamageInfo.DamageType,ItemUseData>.Send(this.gameObject,EventName.EXPLOSION_CREATE, this.m_damageType, this.m_itemData, vp_TargetEventOptions.DontRequireReceiver);
		vp_GlobalEvent.Send(EventName.GRENADERBOOM);
		DestoryShrapnel();
	}

	public void DestoryShrapnel(){
		this.m_IsFire = false;

		// Resetting the timer lets a pooled rocket home again when it is reused.
		m_AimTimeCount = 0f;
		ResoucesLoading.Instance.Remove (this.transform);
	}
}
