/*
 * Animates the crosshair after each shot. FireEffect sets a deadline m_fireTime seconds ahead;
 * until then FixedUpdate pushes the four arms outward and grows the hit marker, and afterwards the
 * arms slide back toward the positions recorded in Start. Duration and both speeds come from the
 * current weapon data, and GetMaxDistance caps the spread from weapon accuracy. GunFireHand shows
 * the hit marker at base size on PLAYER_GUN_ENEMY; it is hidden once the deadline passes. The
 * right arm's current offset is published through GETCROSSHAIRDISTANCE.
 */
using UnityEngine;

public class FireCrosshairEffect : MonoBehaviour {

	GameObject m_fireLeft;
	GameObject m_fireRight;
	GameObject m_fireUp;
	GameObject m_fireDown;
	Vector3 m_fireLeftPos;
	Vector3 m_fireRightPos;
	Vector3 m_fireUpPos;
	Vector3 m_fireDownPos;
	Vector3 m_sightTempPos;

	/// <summary>
	/// Defaults last only until the first FireEffect overwrites them from weapon data.
	/// </summary>
	private float m_fireDistance=1.2f;
	private float m_recoverDistance=0.8f;
	private float m_fireTime = 0.055f;
	/// <summary>
	/// Base hit-marker size in UI units; also the floor for recovery.
	/// </summary>
	Vector2 m_hitV = new Vector2 (56, 56);

	private PlayerData m_playerData;
	/// <summary>
	/// Time.time until which the spread phase runs.
	/// </summary>
	private float m_scaleTime;
	Transform m_crossFireHit;
	UnityEngine.UI.Image m_crossFireHitImg;

	void Awake()
	{
		vp_GlobalEventReturn<float>.Register (EventName.GETCROSSHAIRDISTANCE,GetCrossHairDistance);
		vp_GlobalEvent.Register (EventName.PLAYER_GUN_ENEMY, GunFireHand);
	}
	
	void OnDestroy()
	{
		vp_GlobalEventReturn<float>.Unregister (EventName.GETCROSSHAIRDISTANCE,GetCrossHairDistance);
		vp_GlobalEvent.Unregister (EventName.PLAYER_GUN_ENEMY, GunFireHand);
	}

	void GunFireHand()
	{
		if (!m_crossFireHit.gameObject.activeSelf) {
			m_crossFireHitImg.rectTransform.sizeDelta = m_hitV;
			m_crossFireHit.gameObject.SetActive (true);
		}
	}

	void Start () {
		m_playerData = vp_GlobalEventReturn<PlayerData>.Send (EventName.GETPLAYERDATA);
		Transform sightTrans = transform.Find ("CrosshairImage");
		m_fireLeft = sightTrans.transform.Find ("crossFireLeft").gameObject;
		m_fireRight = sightTrans.transform.Find ("crossFireRight").gameObject;
		m_fireUp = sightTrans.transform.Find ("crossFireUp").gameObject;
		m_fireDown = sightTrans.transform.Find ("crossFireDown").gameObject;

		// World-space rest positions; spread and recovery measure offsets from these.
		m_fireLeftPos = m_fireLeft.transform.position;
		m_fireRightPos = m_fireRight.transform.position;
		m_fireUpPos = m_fireUp.transform.position;
		m_fireDownPos = m_fireDown.transform.position;

		m_sightTempPos = new Vector3 (1, 1, 1);

		m_crossFireHit = transform.Find ("CrossFireHit");
		m_crossFireHitImg = m_crossFireHit.GetComponent<UnityEngine.UI.Image> ();
	}

	/// <summary>
	/// Both steps test m_scaleTime, so in any one step the arms either spread or recover, never
	/// both.
	/// </summary>
	void FixedUpdate () {
		CrosshairScale ();
		CrosshairRecover();
	}

	//开火后的动画效果.
	public void FireEffect()
	{
		// Spread lasts half the shot interval: fire rate 10 gives 1 / 10 / 2 = 0.05 s per shot.
		m_fireTime = 1 / (float)m_playerData.WeaponData.Weapon_fire_rate / 2;
		m_fireDistance = (float)m_playerData.WeaponData.increase_spped;
		m_recoverDistance = (float)m_playerData.WeaponData.decrease_speed;
		// If the left arm has already reached the cap, the deadline is not extended, so recovery
		// can begin.
		if (m_fireLeft.transform.position.x - m_fireLeftPos.x > -1 * GetMaxDistance ()) {
			m_scaleTime = Time.time + m_fireTime;
		}
	}

	//准星开火效果显示
	void CrosshairScale()
	{
		if (Time.time < m_scaleTime) {
			Vector3 m_tempPos;
			m_tempPos = new Vector3 ();

			// Each arm moves outward at m_fireDistance units per second until its offset reaches
			// GetMaxDistance.
			if (m_fireLeft.transform.position.x - m_fireLeftPos.x > -1 * GetMaxDistance ()) {
				m_tempPos.Set (m_fireLeft.transform.position.x - Time.deltaTime * m_fireDistance, m_fireLeft.transform.position.y, m_fireLeft.transform.position.z);
				m_fireLeft.transform.position = m_tempPos;
			}
			if (m_fireRight.transform.position.x - m_fireRightPos.x < GetMaxDistance ()) {
				m_tempPos.Set (m_fireRight.transform.position.x + Time.deltaTime * m_fireDistance, m_fireRight.transform.position.y, m_fireRight.transform.position.z);
				m_fireRight.transform.position = m_tempPos;
			}
			if (m_fireUp.transform.position.y - m_fireUpPos.y < GetMaxDistance ()) {
				m_tempPos.Set (m_fireUp.transform.position.x, m_fireUp.transform.position.y + Time.deltaTime * m_fireDistance, m_fireUp.transform.position.z);
				m_fireUp.transform.position = m_tempPos;
			}
			if (m_fireDown.transform.position.y - m_fireDownPos.y > -1 * GetMaxDistance ()) {
				m_tempPos.Set (m_fireDown.transform.position.x, m_fireDown.transform.position.y - Time.deltaTime * m_fireDistance, m_fireDown.transform.position.z);
				m_fireDown.transform.position = m_tempPos;
			}

			// Grows at 200 times the arm speed up to base width plus cap × 2 × 100; e.g. cap 0.1
			// allows 56 + 20 = 76.
			if(m_crossFireHitImg.rectTransform.sizeDelta.x < m_hitV.x+GetMaxDistance()*2*100)
			{
				m_crossFireHitImg.rectTransform.sizeDelta = m_crossFireHitImg.rectTransform.sizeDelta+Vector2.one*m_fireDistance*Time.deltaTime*200;
			}

		} else {
			// The hit marker is visible only during a spread phase.
			if(m_crossFireHit.gameObject.activeSelf)
			{
				m_crossFireHit.gameObject.SetActive(false);
			}
		}
	}

	//准星恢复状态.
	void CrosshairRecover()
	{
		if (Time.time < m_scaleTime) {
			return;
		}
		// Arms slide back at m_recoverDistance units per second while they are beyond their rest
		// positions.
		if (m_fireLeft.transform.position.x < m_fireLeftPos.x) {
			m_sightTempPos.Set (m_fireLeft.transform.position.x + Time.deltaTime * m_recoverDistance, m_fireLeft.transform.position.y, m_fireLeft.transform.position.z);
			m_fireLeft.transform.position = m_sightTempPos;
		}
		if (m_fireRight.transform.position.x > m_fireRightPos.x) {
			m_sightTempPos.Set (m_fireRight.transform.position.x - Time.deltaTime * m_recoverDistance, m_fireRight.transform.position.y, m_fireRight.transform.position.z);
			m_fireRight.transform.position = m_sightTempPos;
		}
		if (m_fireUp.transform.position.y > m_fireUpPos.y) {
			m_sightTempPos.Set (m_fireUp.transform.position.x, m_fireUp.transform.position.y - Time.deltaTime * m_recoverDistance, m_fireUp.transform.position.z);
			m_fireUp.transform.position = m_sightTempPos;
		}
		if (m_fireDown.transform.position.y < m_fireDownPos.y) {
			m_sightTempPos.Set (m_fireDown.transform.position.x, m_fireDown.transform.position.y + Time.deltaTime * m_recoverDistance, m_fireDown.transform.position.z);
			m_fireDown.transform.position = m_sightTempPos;
		}

		if(m_crossFireHitImg.rectTransform.sizeDelta.x > m_hitV.x)
		{
			m_crossFireHitImg.rectTransform.sizeDelta = m_crossFireHitImg.rectTransform.sizeDelta+Vector2.one*m_recoverDistance*Time.deltaTime;
		}
	}

	float GetCrossHairDistance()
	{
		// Positive while the crosshair is spread, zero at rest.
		return m_fireRight.transform.position.x - m_fireRightPos.x;
	}

	float GetMaxDistance()
	{
		// E.g. accuracy 0.8 and para_2 2 give (1 − 0.8) × 2 × 0.5 = 0.2; accuracy 1 gives no
		// spread at all.
		return (1-(float)(m_playerData.WeaponData.Weapon_accuracy))*(float)m_playerData.WeaponData.para_2*0.5f;
	}
}
