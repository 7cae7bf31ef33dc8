/*
 * Mounts this launcher under a right-hand object, creates one projectile chosen by damage type as
 * its child, and fires that projectile at a target point through an event. InitShrapnelGun must
 * run before FireShrapnel, because it creates the projectile and the fire effect that firing uses.
 * Firing sets m_IsShrapnelFireOut and shows the effect for 0.2 seconds. ShrapnelDestoryByCustom
 * then hides the launcher, removing the projectile only if it was never fired.
 */
using UnityEngine;

public class ShrapnelGun : MonoBehaviour {

	private GameObject m_rightHand;

	public bool m_IsFire = false;
	private GameObject m_fireEf;
	private GameObject m_ShrapnelProjectile;
	public bool m_IsShrapnelFireOut = false;

	private ItemUseData m_itemData;

	private DamageInfo.DamageType m_damageType;
	private void Awake(){
		Init ();
	}

	public void Init(){
		transform.localPosition = new Vector3 (0f, 0f, 0f);
		transform.localRotation = Quaternion.Euler (new Vector3 (90f, 90f, 0f));
	}

	private void OnDestroy(){
	}



	// Use this for initialization
	private void Start () {
	}

	/// <summary>
	/// Damage types other than EnemyExplosion and PlayerExplosion leave prefabName null, so no
	/// projectile is made and a later FireShrapnel sends nothing. The fire effect is created once,
	/// reused on later calls, and stays hidden until firing.
	/// </summary>
	public void InitShrapnelGun(GameObject righthand,DamageInfo.DamageType dt, ItemUseData data){
		this.m_itemData = data;
		this.m_IsShrapnelFireOut = false;
		if(righthand!=null){
			m_rightHand = righthand;
			transform.parent = m_rightHand.transform;
			transform.localScale=Vector3.one*0.8f;
			if(m_fireEf==null){
				m_fireEf=ResoucesLoading.Instance.Instantiate(ResoucesLoading.ROCKET_FIREEF,base.transform.position,base.transform.rotation);
				m_fireEf.transform.SetParent(this.transform);
			}
			m_fireEf.gameObject.SetActive (false);
		}else{
			LogSystem.Logger.LogWarning("_righthand is null");
		}
		string prefabName=null;
		switch (dt) {
		case DamageInfo.DamageType.EnemyExplosion:
			//使用预制体
			prefabName=ResoucesLoading.SHRAPNEL_ENEMY;
			break;
		case DamageInfo.DamageType.PlayerExplosion:
			prefabName=ResoucesLoading.RPG_PRO;
			break;
		}
		if(prefabName!=null){
			m_ShrapnelProjectile=ResoucesLoading.Instance.Instantiate(prefabName);
			m_ShrapnelProjectile.SetActive(true);
			m_ShrapnelProjectile.transform.SetParent(transform);
			m_ShrapnelProjectile.transform.position=transform.position;
			m_ShrapnelProjectile.transform.rotation = transform.rotation;
			m_ShrapnelProjectile.transform.localPosition=new Vector3(-0.085f,0f,0.5f);
			// Passes the damage type and item data to the new projectile; nothing fails if no
			// component on it receives the event.
			vp_TargetEvent<DamageInfo.DamageType,ItemUseData>.Send(m_ShrapnelProjectile,EventName.CREATE_RPG,dt,m_itemData,vp_TargetEventOptions.DontRequireReceiver);

			if(m_fireEf!=null){
				m_fireEf.transform.position = m_ShrapnelProjectile.transform.position;
				m_fireEf.transform.rotation = m_ShrapnelProjectile.transform.rotation;
			}

		}
	}

	public void FireShrapnel(Vector3 target)
	{
		// A zero vector means no target was given, so the sight point from the global event is
		// used instead.
		if(target.Equals(Vector3.zero)){
			target=vp_GlobalEventReturn<Vector3>.Send (EventName.GETSIGHTPOINT);
		}
		if(m_ShrapnelProjectile!=null){
			PlayFireEf (true);
			vp_TargetEvent<Vector3>.Send(m_ShrapnelProjectile,EventName.RPG_FIRE, target, vp_TargetEventOptions.DontRequireReceiver);
		}
		m_IsShrapnelFireOut = true;
		// Hides the fire effect 0.2 seconds after firing.
		TimerUtil.In (0.2f, SetActiveFale);
	}
	private void PlayFireEf(object fire){
		bool isfire = (bool)fire;
		if(this.m_fireEf!=null)
			this.m_fireEf.SetActive (isfire);
	}
	public void SetActiveFale(){
		PlayFireEf (false);	
	}


	/// <summary>
	/// A projectile that was never fired is removed here, while a fired one is left in place. The
	/// fired flag is cleared so the next use starts as unfired.
	/// </summary>
	public void ShrapnelDestoryByCustom(){
		if(!this.m_IsShrapnelFireOut){
			RemoveProjectile ();
		}
		SetActiveFale ();
		gameObject.SetActive (false);
		this.m_IsShrapnelFireOut = false;
	}

	public void RemoveProjectile(){
		if(m_ShrapnelProjectile!=null){
			ResoucesLoading.Instance.Remove (m_ShrapnelProjectile.transform);
			m_ShrapnelProjectile=null;
		}
	}
}
