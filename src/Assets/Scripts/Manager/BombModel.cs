/*
 * Bomb tied to an enemy: a Flash child is hidden on enable and shown by OpenFlash. OpenExplode
 * hides the flash, requests an explosion on this object, sends NO_REBORN, and schedules a
 * GAMEFAIL_MODE event carrying the enemy passed to SetModel.
 */
using UnityEngine;

public class BombModel : MonoBehaviour {
	private GameObject m_falsh;

	private EnemyModel m_enemyModel;
	private void Awake() {
		m_falsh = transform.Find("Flash").gameObject;
	}
	
	private void OnEnable() {
		m_falsh.SetActive(false);
	}
	
	public void SetModel(EnemyModel model) {
		m_enemyModel = model;
	}
	
	//开始闪烁
	public void OpenFlash() {
		m_falsh.SetActive(true);
	}
	
	public void OpenExplode() {
		m_falsh.SetActive(false);

		DamageInfo.DamageType damType = DamageInfo.DamageType.AllExplosion;
		ItemUseData useData = new ItemUseData();
		useData.Item_type = (int)ITEM_EFFECT_TYPE.EXPLODE;
		useData.Item_range = 100f;
		useData.Item_damage_lower = 1000000f;
		useData.Item_damage_upper = 1000000f;
		// With DontRequireReceiver, the send goes through even when nothing on this object
		// listens.
		vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(gameObject, EventName.EXPLOSION_CREATE, damType, useData, vp_TargetEventOptions.DontRequireReceiver);
		vp_GlobalEvent.Send(EventName.NO_REBORN);
		// Delay of 1f through TimerUtil.In, so SetModel must have been called before
		// DelaySendFailed runs.
		TimerUtil.In(1f, DelaySendFailed);
	}
	
	private void DelaySendFailed() {
		vp_GlobalEvent<EnemyModel>.Send(EventName.GAMEFAIL_MODE, m_enemyModel);
	}
}
