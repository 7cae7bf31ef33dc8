/*
 * Turns touches on the fire button into shots. A press calls Fire once; for carbine and autocannon
 * weapons it also repeats Fire at the weapon's fire rate until release or a give-up event cancels
 * it. Each Fire call takes one action in priority order: first grenade slot, second grenade slot,
 * standing up from crouch, then spending a special or normal round. Afterwards it starts a reload
 * once the normal magazine is empty. Start must run first because it finds the sibling controls
 * every handler uses, and m_isChangeWP can void the delayed sniper scope-close.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FireButtonPress : MonoBehaviour,IPointerUpHandler,IPointerDownHandler,IDragHandler {

	private AddBulletButtonPress m_addBulletScript;
	private SpecialBulletButtonPress m_SpecialBullet;
	private BattleUIManager m_BattleUIManager;
	private CrouchButtonPress m_crouchScript;
	private ThrowGrenades m_throwGrenades1;
	private ThrowGrenades m_throwGrenades2;

	Transform m_crouchCrossHair;
	Transform m_fireCrossHair;
	Transform m_fireCrossHairImg;
	Transform m_snipeCrossHair;
	ChangeWeapon m_weaponManager;
	FPSCameraController m_fpsCameraControl;
	/// <summary>
	/// Set when a give-up event stops firing, so the next pointer-up is swallowed instead of
	/// sending FIREUP a second time.
	/// </summary>
	bool m_isGiveFire = false;
	/// <summary>
	/// snipeCloseDelay acts only while this is false; it is cleared just before that callback is
	/// scheduled.
	/// </summary>
	public bool m_isChangeWP = false;
	/// <summary>
	/// True for 0.8 s after a second-slot grenade throw, blocking the stand-up branch of Fire until
	/// startFireDelay clears it.
	/// </summary>
	bool m_fireDelay;
	/// <summary>
	/// Mirrors SetButtonStatus; while false, press, release and drag do nothing.
	/// </summary>
	bool m_isShowButton = true;
	/// <summary>
	/// Seconds between the last sniper round and the scope closing; also passed to the
	/// special-bullet Shoot call.
	/// </summary>
	float closeSnipeTime = 0.75f;
	PlayerData m_playerdata;

	void Awake()
	{
		// Both events cancel the repeating Fire; only GIVEUPFIRE also goes on to FireUp.
		vp_GlobalEvent.Register (EventName.GIVEUPFIRE, GiveFire);
		vp_GlobalEvent.Register(EventName.BUTTONFIREUP,GiveUpFireUI);
	}

	void OnDestroy()
	{
		vp_GlobalEvent.Unregister (EventName.GIVEUPFIRE, GiveFire);
		vp_GlobalEvent.Unregister (EventName.BUTTONFIREUP, GiveUpFireUI);
	}

	//初始化,获取其他控件管理类.
	void Start () {
		Transform uiParent = GameObject.Find ("joyStickControl").transform;
		m_addBulletScript = uiParent.Find ("addBulletButton").GetComponent<AddBulletButtonPress> ();
		m_SpecialBullet = uiParent.Find ("ReloadSpecialBullet").GetComponent<SpecialBulletButtonPress> ();
		m_crouchScript = uiParent.Find ("crouchButton").GetComponent<CrouchButtonPress> ();
		m_throwGrenades1 = uiParent.Find ("itemManager/item_1").GetComponent<ThrowGrenades> ();
		m_throwGrenades2 = uiParent.Find ("itemManager/item_2").GetComponent<ThrowGrenades> ();
		m_BattleUIManager = uiParent.GetComponent<BattleUIManager> ();
		m_crouchCrossHair = uiParent.Find ("Crosshair/CrouchCrosshair/crossHairImage");
		m_fireCrossHair = uiParent.Find ("Crosshair/FireCrosshair");
		m_fireCrossHairImg = uiParent.Find ("Crosshair/FireCrosshair/CrosshairImage");
		m_snipeCrossHair = uiParent.Find ("Crosshair/snipeCrossHair/snipeCrossHairImage");
		m_weaponManager = uiParent.Find ("wp_change").GetComponent<ChangeWeapon> ();
		m_fpsCameraControl = GameObject.Find ("Main Camera").GetComponent<FPSCameraController> ();
		// When interface 1 is locked, the button starts hidden and non-interactive.
		if (
			LevelLockManager.Instance ().GetInterfaceIsLock (1)) {
			SetButtonStatus (false);
		} else {
			SetButtonStatus (true);
		}
		// Cached here; OnPointerDown fetches it again if it is still null.
		m_playerdata = vp_GlobalEventReturn<PlayerData>.Send (EventName.GETPLAYERDATA);
	}

 	//射击.(鼠标点击开火或者点击按键开火,扔手雷)
	public void Fire()
	{
		// Nothing fires while reloading or while RUNSTATE is true, but the empty-magazine reload
		// check below still runs.
		if (!m_addBulletScript.getAddBulletStatus() && !vp_GlobalEventReturn<bool>.Send(EventName.RUNSTATE)){
			//抛出手雷
			if (m_throwGrenades1.GetIsCatchGrenades ()) {
				vp_GlobalEvent.Send (EventName.RPG_FIRE);
			} else if (m_throwGrenades2.GetIsCatchGrenades ()) {
				// Aims at the second slot's sight point, then holds off the crouch branch for 0.8
				// s.
				vp_GlobalEvent<Vector3>.Send (EventName.GRENADE_FIRE, m_throwGrenades2.m_crossHairSight.GetSightPoint ());
				m_fireDelay = true;
				Invoke ("startFireDelay", 0.8f);
			} else if (m_crouchScript.getCrouchStatus() && !m_fireDelay) {
				vp_GlobalEvent<bool>.Send (EventName.CROUCH, false);
				m_crouchScript.setCrouchStatus(false);
				m_crouchCrossHair.gameObject.SetActive (false);
				switch (m_weaponManager.GetCurWeaponType ()) {

				case ChangeWeapon.EN_WeaponTakeType.e_Carbine:
					m_fireCrossHairImg.gameObject.SetActive(true);
					break;

				case ChangeWeapon.EN_WeaponTakeType.e_Snipe:
					break;

				case ChangeWeapon.EN_WeaponTakeType.e_Autocannons:
					m_fireCrossHairImg.gameObject.SetActive(true);
					break;

				default:
					break;

				}
			} else if (m_addBulletScript.getCurrentBullet () > 0 && !m_addBulletScript.getAddBulletStatus () && !m_fpsCameraControl.m_ChangeCamera) {
				switch (m_weaponManager.GetCurWeaponType ()) {

				// Carbine falls through to the autocannon handling.
				case ChangeWeapon.EN_WeaponTakeType.e_Carbine:

				case ChangeWeapon.EN_WeaponTakeType.e_Autocannons:
					// Special bullets are spent by their own script and leave the normal count
					// alone; if that count is zero or less after Shoot, FIRE and the effects are
					// skipped.
					if (m_SpecialBullet.GetIsLoadSpecialBullet()) {
						if (m_SpecialBullet) {
							m_SpecialBullet.Shoot (0);
							//记录当前弹匣数.
							if (m_SpecialBullet.CurBulletnum <= 0)
								return;
						}
						
					} else if (m_addBulletScript) {
						m_addBulletScript.setCurrentBullet (m_addBulletScript.getCurrentBullet () - 1);
						m_addBulletScript.setBulletStatus (true);
					}
					vp_GlobalEvent.Send (EventName.FIRE);
					m_BattleUIManager.Fire ();
					m_fireCrossHair.GetComponent<FireCrosshairEffect> ().FireEffect ();
					break;

				case ChangeWeapon.EN_WeaponTakeType.e_Snipe:
					// While a scope-close is pending, sniper presses do nothing.
					if (!IsInvoking ("snipeCloseDelay")) {
						if (m_SpecialBullet.GetIsLoadSpecialBullet ())
						{
							if (m_SpecialBullet) {
								// On the last special round the scope-close is scheduled before
								// Shoot.
								if (m_SpecialBullet.CurBulletnum <= 1) {
									m_isChangeWP = false;
									Invoke ("snipeCloseDelay", closeSnipeTime);
								}
								m_SpecialBullet.Shoot (closeSnipeTime);
							}
						}
						else if (m_addBulletScript.getCurrentBullet () <= 1) {
							m_isChangeWP = false;
							m_addBulletScript.setCurrentBullet (m_addBulletScript.getCurrentBullet () - 1);
							Invoke ("snipeCloseDelay", closeSnipeTime);
						}
						else {
							m_addBulletScript.setCurrentBullet (m_addBulletScript.getCurrentBullet () - 1);
						}
						m_BattleUIManager.Fire ();
						vp_GlobalEvent.Send (EventName.FIRE);
					} 
					break;

				default:
					break;

				}
			}
		}

		// Reloads once the normal magazine is empty with no reload or scope-close pending; after a
		// sniper's last shot, snipeCloseDelay starts this reload instead.
		if (m_addBulletScript.getCurrentBullet () <= 0 && !m_addBulletScript.getAddBulletStatus () && !IsInvoking ("snipeCloseDelay")) {
			m_addBulletScript.addBullet ();
		}
	}

	void startFireDelay()
	{
		m_fireDelay = false;
	}

	/// <summary>
	/// Closes the scope, shows the crouch crosshair and the player again, then starts the reload
	/// that Fire held back.
	/// </summary>
	void snipeCloseDelay()
	{
		//用这个标志位,判断如果玩家切换了武器,就不执行这个回调.
		if (!m_isChangeWP) {
			m_addBulletScript.setBulletStatus(true);
			m_crouchCrossHair.gameObject.SetActive (true);
			m_snipeCrossHair.gameObject.SetActive (false);
			vp_GlobalEvent <bool>.Send (EventName.OPENSNIPEGLASS, false); 
			vp_GlobalEvent<bool>.Send (EventName.SHOWPLAYER, true);
			if (m_addBulletScript.getCurrentBullet () <= 0 && !m_addBulletScript.getAddBulletStatus ()) {
				m_addBulletScript.addBullet ();
			}
		}
	}

	//玩家死亡.
	public void playerDie()
	{
		// Called by HPProgressUpdate when HP reaches zero, returning the crosshairs to the crouch
		// view.
		m_crouchCrossHair.gameObject.SetActive (true);
		m_snipeCrossHair.gameObject.SetActive (false);
		m_fireCrossHairImg.gameObject.SetActive (false);
	}

	//取消射击(用于三连射时十发)
	public void FireUp()
	{
		// FIREUP is sent only when not reloading, not running, not crouched and rounds remain.
		if (m_addBulletScript.getAddBulletStatus() || vp_GlobalEventReturn<bool>.Send(EventName.RUNSTATE)){
			return;
		}
		if(m_crouchScript.getCrouchStatus()){
			return;
		}
		if (m_addBulletScript.getCurrentBullet () > 0 && !m_addBulletScript.getAddBulletStatus ()) {
			vp_GlobalEvent.Send (EventName.FIREUP);
		}
	}

	//按下屏幕射击.
	public void OnPointerDown(PointerEventData eventData)
	{
		// A new press clears any earlier give-up, so its own release is handled normally.
		m_isGiveFire = false;
		if (m_isShowButton) {
			vp_GlobalEvent<int>.Send ("GUIDE_FINISH", 13);
			if(
				m_weaponManager.GetCurWeaponType()==ChangeWeapon.EN_WeaponTakeType.e_Carbine ||
				m_weaponManager.GetCurWeaponType()==ChangeWeapon.EN_WeaponTakeType.e_Autocannons){
				if(m_playerdata==null)
				{
					m_playerdata = vp_GlobalEventReturn<PlayerData>.Send (EventName.GETPLAYERDATA);
				}
				// First repeat after 0.1 s, then every 1 / fire rate seconds; e.g. rate 10 gives a
				// shot each 0.1 s, with the direct Fire below giving the first.
				InvokeRepeating ("Fire", 0.1f, 1/(float)m_playerdata.WeaponData.Weapon_fire_rate);
			}
			Fire ();
		}
	}

	void GiveUpFireUI()
	{
		// Stops the repeat without sending FIREUP; the flag makes the following pointer-up do
		// nothing.
		m_isGiveFire = true;
		CancelInvoke ("Fire");
	}

	void GiveFire()
	{
		m_isGiveFire = true;
		CancelInvoke ("Fire");
		FireUp ();
	}

	//屏幕抬起.
	public void OnPointerUp(PointerEventData eventData)
	{
		// After a give-up, the release only clears the flag.
		if (!m_isGiveFire) {
			if (m_isShowButton) {
				if (m_weaponManager.GetCurWeaponType () == ChangeWeapon.EN_WeaponTakeType.e_Carbine ||
					m_weaponManager.GetCurWeaponType () == ChangeWeapon.EN_WeaponTakeType.e_Autocannons) {
					CancelInvoke ("Fire");
				}
				FireUp ();
			}
		} else {
			m_isGiveFire = false;
		}
	}

	//拖拽屏幕,控制发射方向.
	public void OnDrag(PointerEventData eventData)
	{
		if (m_isShowButton) {
			vp_GlobalEvent.Send (EventName.CAMERAMOVE);
		}
	}

	/// <summary>
	/// Hiding sets alpha 0 and disables the Button, but the object stays active, so the pointer
	/// handlers check m_isShowButton themselves.
	/// </summary>
	public void SetButtonStatus(bool buttonStatus) {
		m_isShowButton = buttonStatus;
		Color lastColor;
		if (m_isShowButton) {
			lastColor = new Color (1, 1, 1, 1);
		} else {
			lastColor = new Color (1, 1, 1, 0);
		}
		GetComponent<UnityEngine.UI.Button> ().interactable = buttonStatus;
		GetComponent<UnityEngine.UI.Image> ().color = lastColor;
	}
}
