/*
 * Drives the main camera's local pose and field of view. It handles FOV transitions between the
 * weapon's aim FOV (when IsFirst) and 45, a recoil kick on each shot followed by a per-frame ease
 * back, sideways shifts between two positions, a damped explosion pitch shake, an externally
 * driven position shake, a victory FOV sequence, and a slowed last-bullet view that reparents the
 * camera under the bullet. Awake and OnDestroy pair the global event subscriptions that start most
 * of these. Update then runs every per-frame routine in a fixed order. Recoil recovery, explosion
 * shake and the last-bullet end each return rotation to m_OrignAngle, captured in Start.
 */
using UnityEngine;
using System.Collections;

public class FPSCameraController : MonoBehaviour
{
    const string Player = "Police";
    public Transform followTarget;
    private Transform m_parentTransform;
    public Transform m_transform;

	public Vector3 m_CurAngle;
	/// <summary>
	/// Rest local rotation, normalized in Start to (-180, 180] per axis so it compares directly
	/// with m_CurAngle, which is normalized the same way.
	/// </summary>
	public Vector3 m_OrignAngle;
    public Vector3 m_OrignPosition;
    /// <summary>
    /// Set in Start: m_LeftPosition equals the start position, and m_RightPosition is 1.3 units
    /// toward -x from it. EventCameraMove copies one of them into m_TargetPosition.
    /// </summary>
    public Vector3 m_LeftPosition;
    public Vector3 m_RightPosition;
    public Vector3 m_TargetPosition;
    /// <summary>
    /// Set by EventCameraMove and cleared by UpdateRLMove once the x gap to m_TargetPosition is
    /// under 0.05.
    /// </summary>
    bool m_IsCameraMove;


	/// <summary>
	/// Clamp range for every FOV change. CameraMoveFirst and CameraMoveThird rewrite it, and Start
	/// forces maxFov to 45.
	/// </summary>
	public float minFov = 15f;
	public float maxFov = 45f;

    private float m_VectoryFovBegin = 40f;
    private float m_vectoryFovEnd = 50f;

	/// <summary>
	/// Acts as the zoom duration in Update: FOV moves |maxFov - minFov| / sensitivity per second.
	/// For example, 45 to 20 with 0.25 gives 100 degrees per second, so the zoom takes about 0.25
	/// s. SetSmooth and GetSmooth read and write this field.
	/// </summary>
	public float sensitivity = 0.25f;

	//Recoil recover value
	public float m_MaxupValue = 3f;
	/// <summary>
	/// Recoil tuning; ShootFire overwrites these values from the current weapon data on every shot.
	/// </summary>
	public float m_upValue = 0.3f;
	public float m_dowmValue = 0.1f;
	public float m_shakeValue = 0.3f;
	protected float m_curshakeTime = 2.5f;
	public float m_back_speed = 0.25f;
	/// <summary>
	/// Cleared when a Shake coroutine finishes; while false, UpdateShakeBack eases the rotation
	/// back and sets it true on arrival.
	/// </summary>
	private  bool m_IsBackToNormal = true;
	

	/// <summary>
	/// While true, Update steps FOV toward minFov when IsFirst and toward maxFov otherwise.
	/// </summary>
	public bool m_ChangeCamera;
	public bool IsFirst;

	public float smooth;


    public float m_recoil;
    /// <summary>
    /// When true, the next CameraMoveFirst uses FOV 15 instead of the weapon's aim_fov;
    /// CameraMoveFirst clears it afterwards.
    /// </summary>
    private bool m_IsRPG = false;

    public Vector3 m_deltaShackOrgPos;
    public Vector3 m_deltaOrgRotation;
    /// <summary>
    /// While true, UpDateposition places the camera at m_deltaShackOrgPos + m_deltaPos each frame.
    /// </summary>
    public bool m_IsDeltaShack;
    public Vector3 m_deltaPos = Vector3.zero;

    bool m_isExplosion;
    /// <summary>
    /// Explosion shake state: shakeRotate.x is the current pitch offset added to shakeBaseRotate,
    /// ShakeValue is the signed bound at which the motion reverses, and m_preValue is the signed
    /// speed.
    /// </summary>
    Vector3 shakeRotate;
    float maxShake = 0.75f;
    float axeShake = 1.0f;
    float m_ShakeFactor = 0.7f;
    float m_preFactor = 0.7f;
    Vector3 shakeBaseRotate;

    float m_preValue;
    float m_limitTime;

    float ShakeValue = 0.0f;


    /// <summary>
    /// Set by BeginRotate once the camera reaches the bullet; it enables the yaw sweep in
    /// BulletCameraUpdate.
    /// </summary>
    bool m_IsLastBullet = false;

    PlayerData m_playerdata;
    private Transform m_bulllet;
    private Transform m_bullletCameraRoot;
    private Vector3 m_bulletPosiotion;
    private float m_BulletTargetDis;
    /// <summary>
    /// RotateDir is the yaw sweep sign, RotateSpeef the degrees added per frame, and RotateY the
    /// accumulated yaw of BulletCameraRoot.
    /// </summary>
    int RotateDir;
    float RotateSpeef;
    float RotateY;
    Shoot m_shoot;

    public void SetIsFirst(bool _value)
    {
        IsFirst = _value;
    }

    public void SetSmooth(float _value)
    {
        sensitivity = _value;
    }

    public float GetSmooth()
    {
        return sensitivity;
    }

    public float GetSmoothUnit()
    {
        return 0.5f;
    }

    public float GetFovUnit()
    {
        return 10.0f;
    }

    void Awake()
    {
        RegisterAll();
    }

    void OnDestroy()
    {
        UnregisterAll();
    }

    /// <summary>
    /// Each registration here has a matching Unregister in UnregisterAll with the same name, type
    /// arguments and handler. Change both lists together.
    /// </summary>
    void RegisterAll()
    {
        vp_GlobalEvent<int>.Register(EventName.MOVEDIR, EventCameraMove);
        vp_GlobalEvent.Register(EventName.GAMESUCESS, EventGameSucess);
        vp_GlobalEvent<int, Vector3>.Register(EventName.SHAKECAMERA, EventExplosionShake);
        vp_GlobalEvent<int>.Register("MessageType", EventMessageHandle);

        vp_GlobalEvent<float>.Register(EventName.BULLETTARGETDIS, EventTargetDis);
        vp_GlobalEvent<float>.Register(EventName.BULLETCLOSE, EventGetClose);
    }

    void UnregisterAll()
    {
        vp_GlobalEvent<int>.Unregister(EventName.MOVEDIR, EventCameraMove);
        vp_GlobalEvent.Unregister(EventName.GAMESUCESS, EventGameSucess);
        vp_GlobalEvent<int, Vector3>.Unregister(EventName.SHAKECAMERA, EventExplosionShake);
        vp_GlobalEvent<int>.Unregister("MessageType", EventMessageHandle);

        vp_GlobalEvent<float>.Unregister(EventName.BULLETTARGETDIS, EventTargetDis);
        vp_GlobalEvent<float>.Unregister(EventName.BULLETCLOSE, EventGetClose);
    }

    // Use this for initialization
    void Start()
    {
        // The camera root is found by name. If it is missing, the explosion shake skips its
        // distance test and EventLastbulletEnd reparents to null, which moves the camera to the
        // scene root.
        var go = GameObject.Find("CameraRoot");
        if (go != null)
        {
            followTarget = go.transform;
            m_parentTransform = followTarget;
        }
        m_OrignAngle = transform.localEulerAngles;
        // Example: a start pitch of 350 becomes -10, the form the recoil and recovery comparisons
        // expect.
        m_OrignAngle = AngleCorrect(m_OrignAngle);
        m_OrignPosition = transform.localPosition;
        m_RightPosition = m_OrignPosition + Vector3.left * 1.3f;
        m_LeftPosition = m_OrignPosition;
        m_TargetPosition = m_LeftPosition;
        m_CurAngle = m_OrignAngle;
        m_transform = transform;

        smooth = 0.25f;
        maxFov = 45f;

        // Start overrides any inspector value and begins at FOV 45.
        Camera.main.fieldOfView = maxFov;

        shakeRotate = new Vector3(5.0f, 0, 0);

        m_isExplosion = false;
        RotateDir = -1;
        RotateSpeef = 0.01f;
        m_bulletPosiotion = new Vector3(0, -0.005f, -0.6f);

        m_shoot = GetComponent<Shoot>();
    }

    Vector3 AngleCorrect(Vector3 _orgAngles)
    {
        _orgAngles.x = AngleReset(_orgAngles.x);
        _orgAngles.y = AngleReset(_orgAngles.y);
        _orgAngles.z = AngleReset(_orgAngles.z);
        return _orgAngles;
    }

    /// <summary>
    /// Wraps the value only once, so it is correct for inputs in (-540, 540). For example, 270
    /// becomes -90 and -200 becomes 160.
    /// </summary>
    float AngleReset(float _value)
    {
        if (_value > 180)
        {
            _value -= 360.0f;
        }
        if (_value < -180)
        {
            _value += 360.0f;
        }
        return _value;
    }

    public void CameraMoveVectory()
    {
    }

    /// <summary>
    /// Type 0 only clears the RPG flag without zooming. Type 1 zooms to FOV 15. Any other value
    /// does nothing.
    /// </summary>
    public void CameraMoveFirst(int _type)
        {
        switch (_type)
        {
            case 0:
                m_IsRPG = false;
                break;
            case 1:
                m_IsRPG = true;
                CameraMoveFirst();
                break;
            case 2:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The PlayerData returned by GETPLAYERDATA supplies the target aim_fov. If the view is already
    /// IsFirst, a coroutine retargets the FOV; otherwise m_ChangeCamera lets Update zoom in from
    /// the current FOV.
    /// </summary>
    public void CameraMoveFirst()
    {
        m_playerdata = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);

        if (IsFirst)
        {
            m_ChangeCamera = false;
            float value = (float)m_playerdata.WeaponData.aim_fov;
            if (m_IsRPG)
            {
                value = 15;
            }
            float _curFov = Camera.main.fieldOfView;
            // The step is 1.5 times the gap, signed toward the target. For example, from 45 to 20
            // the step is -37.5 over 0.5 s (-75 per second), so the clamp reaches 20 in about a
            // third of a second.
            float _preValue = 1.5f;
            minFov = 0.0f;
            maxFov = 0.0f;

            if (_curFov > value)
            {
                _preValue *= -1;
                minFov = value;
                maxFov = _curFov;
            }
            else
            {
                minFov = _curFov;
                maxFov = value;
            }
            _preValue *= maxFov - minFov;
            StartCoroutine(CameraMoveFov(value, _preValue, 0.5f, minFov, maxFov, 0.25f));
        }
        else
        {
            // Update then lowers FOV from its current value to minFov at the rate set by
            // sensitivity.
            m_ChangeCamera = true;
            minFov = (float)m_playerdata.WeaponData.aim_fov;
            if (m_IsRPG)
            {
                minFov = 15;
            }
            maxFov = 45.0f;
        }

        // Both branches end in first mode and broadcast it. m_IsRPG is reset so that FOV 15
        // applies to one call only.
        IsFirst = true;
        vp_GlobalEvent<bool>.Send("IsFirst", IsFirst);

        m_IsRPG = false;
    }

    /// <summary>
    /// minFov keeps the last aim FOV, so Update widens the view to 45 at a rate set by that aim
    /// FOV.
    /// </summary>
    public void CameraMoveThird()
    {
        m_IsRPG = false;
        m_ChangeCamera = true;
        maxFov = 45.0f;
        IsFirst = false;

        vp_GlobalEvent<bool>.Send("IsFirst", IsFirst);
    }

    /// <summary>
    /// The wait before moving applies only when zooming in (current FOV above target). After the
    /// loop, FOV is set exactly to _targetFov, whatever the clamped steps reached.
    /// </summary>
    IEnumerator CameraMoveFov(float _targetFov, float _speed, float _time, float _down, float _up, float _delay)
    {
        float _curFov = Camera.main.fieldOfView;

        if (_curFov > _targetFov)
        {
            float _delaytime = _delay;
            while (_delaytime > 0.0f)
            {
                _delaytime -= Time.deltaTime;
                yield return null;
            }
        }

        float _time2 = _time;
        while (_time2 > 0.0f)
        {
            _time2 -= Time.deltaTime;
            // Each frame adds the fraction deltaTime / _time of _speed, so _speed is the total
            // change intended over _time seconds.
            _curFov += _speed * Time.deltaTime / _time;
            _curFov = Mathf.Clamp(_curFov, _down, _up);
            Camera.main.fieldOfView = _curFov;
            yield return null;
        }
        Camera.main.fieldOfView = _targetFov;
    }


    //开枪开枪
    public void ShootFire()
    {
        // Recoil values are reloaded on every shot, so a weapon change takes effect on the next
        // shot without extra setup.
        PlayerData _playerdata = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        m_MaxupValue =(float)_playerdata.WeaponData.max_value;
        m_back_speed = (float)_playerdata.WeaponData.back_speed;
        m_dowmValue =  (float)_playerdata.WeaponData.down_value;
        m_upValue =    (float)_playerdata.WeaponData.up_value;
        m_shakeValue = (float)_playerdata.WeaponData.shake_value;

        m_CurAngle = m_transform.localEulerAngles;
        m_recoil = (float)_playerdata.WeaponData.Weapon_recoil;
        RecoilEffect();
        GetComponent<Shoot>().Fire();

        // StartCoroutine in RecoilEffect runs Shake up to its first yield immediately, so Shake
        // reads the count from before this increment. With counts 0 to 2, the first three shots
        // get no random yaw.
        m_shoot.m_shootCount++;
    }

    public void ChangeWeapon()
    {
        GetComponent<Shoot>().InitByData();
    }

    void CountRecover()
    {
        m_shoot.m_shootCount = 0;
    }

    public void RecoilEffect()
	{
        // Started by name with 1.5. Shake's loop then runs three frames (1.5, 1.0, 0.5), each
        // rotating by a third of the chosen kick.
        StartCoroutine("Shake", 1.5f);
    }

    IEnumerator Shake(float _value)
    {
        // The pitch kick is random in [m_dowmValue, m_upValue]. The yaw is random within
        // m_shakeValue of the rest yaw.
        float shakeX = Random.Range(m_dowmValue, m_upValue);
        float shakeY = Random.Range(m_OrignAngle.y - m_shakeValue, m_OrignAngle.y + m_shakeValue);

        if (m_shoot.m_shootCount < 3)
        {
            shakeY = m_OrignAngle.y;
        }

        if (m_transform.localEulerAngles.x > 180)
        {
            m_CurAngle.x = m_transform.localEulerAngles.x - 360.0f;
        }
        else if (m_transform.localEulerAngles.x < -180)
        {
            m_CurAngle.x = m_transform.localEulerAngles.x + 360.0f;
        }
        else
        {
            m_CurAngle.x = m_transform.localEulerAngles.x;
        }

        if (m_transform.localEulerAngles.y > 180)
        {
            m_CurAngle.y = m_transform.localEulerAngles.y - 360.0f;
        }
        else if (m_transform.localEulerAngles.y < -180)
        {
            m_CurAngle.y = m_transform.localEulerAngles.y + 360.0f;
        }
        else
        {
            m_CurAngle.y = m_transform.localEulerAngles.y;
        }

        // Rotating about Vector3.left lowers the x angle, so m_CurAngle.x - shakeX is the pitch
        // after the kick. If it lies farther out than |rest pitch - m_MaxupValue * m_recoil|, the
        // pitch kick is dropped. For example, with rest 0, max 3 and recoil 2 the limit is 6; a
        // current pitch of -5 with a kick of 1.5 gives 6.5, so there is no kick.
        if (Mathf.Abs(m_CurAngle.x - shakeX) > Mathf.Abs(m_OrignAngle.x - m_MaxupValue * m_recoil))
        {
            shakeX = 0.0f;
        }

        float tim = _value;
        m_curshakeTime = tim;

        while (tim > 0f)
        {
            yield return null;
            tim -= 0.5f;
            m_curshakeTime = tim;
			m_transform.Rotate(Vector3.left, 0.5f / _value * shakeX);
			m_transform.Rotate(Vector3.up, 0.5f / _value * shakeY);
        }
		// Hands the rotation to UpdateShakeBack from the next Update on.
		m_IsBackToNormal = false;
    }


    public float GetShakeTime()
    {
        return 2.5f;
    }

    // Update is called once per frame
    void Update()
	{
	    // The order matters: UpDateposition runs after UpdateRLMove, so an active delta shake
	    // overrides that frame's sideways move.
	    UpdateRLMove();
      
        BulletCameraUpdate();
        UpdateExplosion();
        UpdateShakeBack();
        UpDateposition();
        if (m_ChangeCamera)
		{
			if(IsFirst)
			{
				var _curfov = Camera.main.fieldOfView;
				// The stop test uses the FOV from before this frame's step, so one more clamped
				// step runs after the bound is reached.
				if(_curfov <= minFov)
				{
					m_ChangeCamera = false;
				}
				_curfov -= Mathf.Abs(maxFov - minFov) / sensitivity * Time.deltaTime;
				_curfov = Mathf.Clamp(_curfov,minFov,maxFov);
				Camera.main.fieldOfView = _curfov;
			}
			else
			{
				var _curfov = Camera.main.fieldOfView;
				if(_curfov >= maxFov)
				{
					m_ChangeCamera = false;
				}
				_curfov +=Mathf.Abs(maxFov - minFov) / sensitivity * Time.deltaTime;
				_curfov = Mathf.Clamp(_curfov,minFov,maxFov);
				Camera.main.fieldOfView = _curfov;
			}
		}
    }

    public void UpDateposition()
    {
        // ShockScreenCtrl is ticked from here every frame, before the delta offset is applied.
        ShockScreenCtrl.Instance.Update();
        if (m_IsDeltaShack)
        {
            // The offset is applied from the position captured in BeginDetlaShack, so it does not
            // accumulate.
            m_transform.localPosition = m_deltaShackOrgPos + m_deltaPos;
        }
    }

    /// <summary>
    /// Must come before AddDetlaPos and EndDetlaShack, because it captures the position that the
    /// shake offsets from and that EndDetlaShack restores.
    /// </summary>
    public void BeginDetlaShack()
    {
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        m_IsDeltaShack = true;
        m_deltaPos = Vector3.zero;
        m_deltaShackOrgPos = m_transform.localPosition;
        m_deltaOrgRotation = m_transform.eulerAngles;
    }

    public void AddDetlaPos(Vector3 _pos)
    {
        // Replaces the offset rather than adding to it.
        m_deltaPos = _pos;
    }

    public void EndDetlaShack()
    {
        BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_commom);
        if (m_IsDeltaShack)
        {
            m_deltaPos = Vector3.zero;
            m_transform.localPosition = m_deltaShackOrgPos;
        }
        m_IsDeltaShack = false;
    }

	/// <summary>
	/// Each frame, pitch and yaw each move m_back_speed * deltaTime * 100 degrees toward the rest
	/// angles while more than 0.08 away. For example, 0.25 at 60 fps gives about 0.42 degrees per
	/// frame. Roll is forced to 0.
	/// </summary>
	void UpdateShakeBack()
	{
        if (!m_IsBackToNormal)
        {
            var _value = 0.08f;
            var back_speed = m_back_speed * Time.deltaTime * 100;
            if (m_transform.localEulerAngles.x > 180)
            {
                m_CurAngle.x = m_transform.localEulerAngles.x - 360.0f;
            }
            else if (m_transform.localEulerAngles.x < -180)
            {
                m_CurAngle.x = m_transform.localEulerAngles.x + 360.0f;
            }
            else
            {
                m_CurAngle.x = m_transform.localEulerAngles.x;
            }

            if (m_transform.localEulerAngles.y > 180)
            {
                m_CurAngle.y = m_transform.localEulerAngles.y - 360.0f;
            }
            else if (m_transform.localEulerAngles.y < -180)
            {
                m_CurAngle.y = m_transform.localEulerAngles.y + 360.0f;
            }
            else
            {
                m_CurAngle.y = m_transform.localEulerAngles.y;
            }

            if (m_CurAngle.x - m_OrignAngle.x > _value)
            {
                m_transform.localEulerAngles = new Vector3(m_transform.localEulerAngles.x - (back_speed), m_transform.localEulerAngles.y, 0);
            }

            if (m_CurAngle.x - m_OrignAngle.x < -_value)
            {
                m_transform.localEulerAngles = new Vector3(m_transform.localEulerAngles.x + back_speed, m_transform.localEulerAngles.y, 0);
            }

            if (m_CurAngle.y - m_OrignAngle.y > _value)
            {
                m_transform.localEulerAngles = new Vector3(m_transform.localEulerAngles.x, m_transform.localEulerAngles.y - back_speed, 0);
            }

            if (m_CurAngle.y - m_OrignAngle.y < -_value)
            {
                m_transform.localEulerAngles = new Vector3(m_transform.localEulerAngles.x, m_transform.localEulerAngles.y + back_speed, 0);
            }

            // Once both axes are within 0.08, the rotation snaps to m_OrignAngle. The shot count
            // resets only above 3, so counts of 1 to 3 carry into the next burst.
            if (Mathf.Abs(m_CurAngle.y - m_OrignAngle.y) < _value && Mathf.Abs(m_CurAngle.x - m_OrignAngle.x) < _value)
            {
                m_IsBackToNormal = true;
                m_transform.localEulerAngles = m_OrignAngle;

                if (m_shoot.m_shootCount > 3)
                {
                    m_shoot.m_shootCount = 0;
                }
            }
        }
    }

    /// <summary>
    /// Ignored while IsFirst. A negative value picks m_LeftPosition, and zero or positive picks
    /// m_RightPosition.
    /// </summary>
    void EventCameraMove(int _value)
    {
        var v = _value;
        m_moveper_value = Vector3.zero;
        if (!IsFirst)
        {
            if (v < 0)
            {
                m_TargetPosition = m_LeftPosition;
            }
            else
            {
                m_TargetPosition = m_RightPosition;
            }
            m_IsCameraMove = true;
        }
        else
        {
        }
    }

    /// <summary>
    /// Closes a tenth of the remaining x gap per frame and snaps to _value once within 0.05.
    /// </summary>
    IEnumerator MoveCamera(Vector3 _value)
    {
         while (Mathf.Abs(m_transform.localPosition.x - _value.x) > 0.05f)
        {
            Vector3 per_value;
            if (_value.x > m_transform.localPosition.x)
            {
                per_value.x = Mathf.Abs(m_transform.localPosition.x - _value.x) / 10;
                per_value.y = 0;
                per_value.z = 0;
                m_transform.localPosition += per_value;
            }
            else
            {
                per_value.x = Mathf.Abs(m_transform.localPosition.x - _value.x) / 10;
                per_value.y = 0;
                per_value.z = 0;
                m_transform.localPosition -= per_value;
            }
            yield return null;
        }
        
        m_transform.localPosition = _value;
    }

    private Vector3 m_moveper_value;

    /// <summary>
    /// Moves a tenth of the remaining x gap each frame, with y and z unchanged. A 1.3 gap needs
    /// about 31 frames to get under 0.05. It stops there without snapping, so the last few
    /// hundredths stay.
    /// </summary>
    void UpdateRLMove()
    {
        if (m_IsCameraMove)
        {
            m_moveper_value.x = Mathf.Abs(m_transform.localPosition.x - m_TargetPosition.x) / 10;
            m_moveper_value.y = 0;
            m_moveper_value.z = 0;
            if (m_TargetPosition.x > m_transform.localPosition.x)
            {
                m_transform.localPosition += m_moveper_value;
            }
            else
            {
                m_transform.localPosition -= m_moveper_value;
            }

            if (Mathf.Abs(m_transform.localPosition.x - m_TargetPosition.x) < 0.05f)
            {
                m_IsCameraMove = false;
            }
        }
    }

    /// <summary>
    /// The delay before the victory zoom is 0.4 s when FOV is below 30 and 0.1 s otherwise.
    /// </summary>
    void EventGameSucess()
    {
        var _curfiled = Camera.main.fieldOfView;
        if (_curfiled < 30.0f)
        {
            TimerUtil.In(0.4f, GameSucess);
        }
        else
        {
            TimerUtil.In(0.1f, GameSucess);
        }
    }

    void GameSucess()
    {
        var _curfiled = Camera.main.fieldOfView;

        // The per-frame step uses the deltaTime of the frame this runs in. Over GameSucessBegin's
        // one second, the total change is about (current FOV - 40) at a steady frame rate, clamped
        // to [minFov, maxFov].
        float _preValue = (_curfiled - m_VectoryFovBegin) * Time.deltaTime / 1.0f;

        StartCoroutine("GameSucessBegin", _preValue);
    }

    IEnumerator GameSucessBegin(float _value)
    {
        float _tim = 1.0f;
        while (_tim > 0.0f)
        {
            _tim -= Time.deltaTime;
            var _curfov = Camera.main.fieldOfView;
            _curfov += _value;   
            _curfov = Mathf.Clamp(_curfov, minFov, maxFov);
            Camera.main.fieldOfView = _curfov;
            yield return null;
        }

        // The second phase adds (40 - 50) * deltaTime per frame for one second, about -10 in
        // total, also clamped.
        float _prevalue = (m_VectoryFovBegin - m_vectoryFovEnd) * Time.deltaTime / 1.0f;
        StartCoroutine("GameSucessEnd", _prevalue);
    }

    IEnumerator GameSucessEnd(float _value)
    {
        float _tim = 1.0f;
        while (_tim > 0.0f)
        {
            _tim -= Time.deltaTime;
            var _curfov = Camera.main.fieldOfView;
            _curfov += _value;
            _curfov = Mathf.Clamp(_curfov, minFov, maxFov);
            Camera.main.fieldOfView = _curfov;
            yield return null;
        }
    }

    void EventExplosionShake(int _type, Vector3 pos)
    {
        // Explosions more than 25 units from the camera root are ignored, checked before any state
        // changes.
        if (m_parentTransform && Vector3.Distance(m_parentTransform.position, pos) > 25f)
        {
            return;
        }
        // The reset and flag above happen before the type check. For a type other than 1 or 2,
        // ShakeValue and m_preValue keep their previous values.
        shakeRotate = Vector3.zero;
        shakeBaseRotate = m_transform.localEulerAngles;
        m_isExplosion = true;
        if (_type == 1)
        {
            ShakeValue = maxShake;
        }
        else if (_type == 2)
        {
            ShakeValue = axeShake;
        }
        else
        {
            return;
        }

        // Starting speed is 0.7 times the bound; for type 1, 0.75 gives 0.525.
        m_preValue = ShakeValue * m_preFactor;
    }

    void UpdateExplosion()
    {
        if (m_isExplosion)
        {
            // The shake ends when the bound falls below 0.25 or the speed below 0.08. Rotation
            // snaps to m_OrignAngle, not to shakeBaseRotate.
            if (Mathf.Abs(ShakeValue) < 0.25f || Mathf.Abs(m_preValue) < 0.08f)
            {
                m_transform.localEulerAngles = m_OrignAngle;
                m_isExplosion = false;
                return;
            }

            // Passing the positive bound scales the bound by 0.7 and makes it negative, and
            // reverses and damps the speed. For example, 0.75 and 0.525 become -0.525 and -0.3675.
            if (shakeRotate.x > 0 && ShakeValue > 0)
            {
                if (shakeRotate.x > ShakeValue)
                {
                    if (ShakeValue > 0)
                    {
                        ShakeValue = Mathf.Abs(ShakeValue) * m_ShakeFactor;
                    }
                    else
                    {
                        ShakeValue = -Mathf.Abs(ShakeValue) * m_ShakeFactor;
                    }
                    ShakeValue = -1 * Mathf.Abs(ShakeValue);
                    m_preValue = -1 * Mathf.Abs(m_preValue) * m_preFactor;
                }
            }
            else if (shakeRotate.x < 0 && ShakeValue < 0 && shakeRotate.x < ShakeValue)
            {
                if (ShakeValue > 0)
                {
                    ShakeValue = Mathf.Abs(ShakeValue) * m_ShakeFactor;
                }
                else
                {
                    ShakeValue = -Mathf.Abs(ShakeValue) * m_ShakeFactor;
                }
                ShakeValue = Mathf.Abs(ShakeValue);
                m_preValue = Mathf.Abs(m_preValue) * m_preFactor;
            }

            m_limitTime = Time.deltaTime;
            // deltaTime is capped at 0.008, so each frame moves at most m_preValue * 0.8 degrees,
            // and low frame rates shake more slowly in real time.
            if (m_limitTime > 0.008f)
            {
                m_limitTime = 0.008f;
            }

            shakeRotate.x += m_preValue * m_limitTime * 100;
            if (shakeRotate.x > 300)
            {
                shakeRotate.x = shakeRotate.x - 360;
            }
            m_transform.localEulerAngles = shakeRotate + shakeBaseRotate;
        }
    }

    /// <summary>
    /// The bullet transform is fetched once through GETBULLET and cached. If it is null, the error
    /// is logged and nothing else changes.
    /// </summary>
    void EventLastbullet()
    {
        if (m_bulllet == null)
        {
            m_bulllet = vp_GlobalEventReturn<Transform>.Send(EventName.GETBULLET);
            if (m_bulllet != null)
            {
                m_bullletCameraRoot = m_bulllet.Find("BulletCameraRoot");
            }
            else
            {
                LogSystem.Logger.LogError("m_bulllet is null");
                return;
            }
        }

        Camera.main.fieldOfView = 15.0f;
        // Time scale 0.01 slows the scene, and Update-driven steps such as BulletCameraUpdate run
        // per frame regardless.
        Time.timeScale = 0.01f;  //时间尺度变慢
        AudioMusicManager.PauseAllEffect();  //暂停所有声音
        vp_GlobalEvent.Send(EventName.GIVEUPFIRE);   //停止射击控制
        RotateSpeef = 0.05f;
        RotateY = 0.0f;

        m_bullletCameraRoot.localRotation = Quaternion.Euler(Vector3.zero);
        // The camera goes under BulletCameraRoot, then LerpPosition moves it to m_bulletPosiotion
        // and calls BeginRotate when done.
        gameObject.transform.SetParent(m_bullletCameraRoot);
        gameObject.transform.localEulerAngles = m_OrignAngle;
        GameCommomHandle.GetInstance().LerpPosition(gameObject.transform, m_bulletPosiotion, 0.05f, 0.0001f, BeginRotate);
        vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT, GameDefine.E_EffectType.E_BulletLine);

        // The sign of the camera's local x under the bullet root at this point picks the sweep
        // direction: negative gives -1, otherwise 1.
        if (gameObject.transform.localPosition.x < 0)
        {
            RotateDir = -1;
        }
        else
        {
            RotateDir = 1;
        }
    }

    void BeginRotate()
    {
        m_IsLastBullet = true;
    }

    /// <summary>
    /// Stores the distance and derives a sweep speed, then starts the last-bullet view.
    /// </summary>
    void EventTargetDis(float _value)
    {
        m_BulletTargetDis = _value;
        RotateSpeef = 0.5f / m_BulletTargetDis;

        EventLastbullet();
    }

    void EventGetClose(float _value)
    {
        if (_value == 0)
            RotateSpeef = 0.5f;
    }

    /// <summary>
    /// Adds RotateSpeef * RotateDir degrees of yaw per frame, not scaled by time, until |RotateY|
    /// exceeds 6. At 0.05 that is about 121 frames.
    /// </summary>
    public void BulletCameraUpdate()
    {
        if (m_IsLastBullet)
        {
            if (Mathf.Abs(RotateY) > 6)
            {
                return;
            }
            RotateY += RotateSpeef * RotateDir;
            m_bullletCameraRoot.localRotation = Quaternion.Euler(0, RotateY, 0);
        }
    }

    /// <summary>
    /// Message 0 ends the last-bullet view; all other values are ignored.
    /// </summary>
    void EventMessageHandle(int _msgType)
    {
        switch (_msgType)
        {
            case 0:
                EventLastbulletEnd();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Cancels the pending lerp before reparenting so it cannot move the camera after it returns to
    /// the root. Time scale stays at 0.2 until EventTimeRecor runs.
    /// </summary>
    void EventLastbulletEnd()
    {
        GameCommomHandle.GetInstance().CancelLerpPosition();
        Time.timeScale = 0.2f;
        m_IsLastBullet = false;
        gameObject.transform.SetParent(m_parentTransform);
        TimerUtil.In(0.14f, EventTimeRecor);
        vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECTCLOSE, GameDefine.E_EffectType.E_BulletLine);
    }

    void EventTimeRecor()
    {
        // Restores the current side position and the rest rotation, then normal time.
        gameObject.transform.localPosition = m_TargetPosition;
        gameObject.transform.localRotation = Quaternion.Euler(m_OrignAngle);
        Time.timeScale = 1.0f;
    }
}
