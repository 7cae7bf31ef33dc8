/*
 * Drives the camera root this component sits on: UpDateCameraRoot turns it from drag input,
 * clamped around the local angles captured in Start. When assist aim is on, Update runs a loop:
 * Detect sphere-casts ahead for an enemy and picks an aim point, Move slerps toward it and hands
 * back to Detect, and None waits 0.25 s before detecting again. FixedUpdate runs an optional
 * smooth turn back to centre, and GAMESUCESS starts the victory turn and move. m_RootAngle is
 * shared by all of these paths, so each path that changes the rotation also updates it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using LogSystem;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraRootController : MonoBehaviour
{
	private enum AssistAimStatus
	{
		None,
		Detect,
		Move,
		Finish
	}

	/// <summary>
	/// Start sets this to minFov / maxFov, and UpDateCameraRoot then overwrites it with 1 on every
	/// call.
	/// </summary>
	public float m_cameraSpeedFactor;

	private Vector3 m_RootAngle;

	public float m_cameraSpeedFactorCsv;

	private Vector3 m_vectoyPosition;

	private Vector3 m_vectoyRotation;

	private Vector3 m_RotationDis;

	private Transform m_transform;

	private float m_cameraMoveSpeed = 50f;

	public float yFactor = 0.5f;

	private Vector3 m_limitOrgAngles;

	/// <summary>
	/// Upper offsets from the starting angles; Start adds them to m_limitOrgAngles to form the
	/// upper bounds.
	/// </summary>
	public Vector3 m_limitAnglesUp;

	/// <summary>
	/// Set as positive magnitudes; Start negates x and y, so (30, 60) becomes lower offsets of
	/// (-30, -60).
	/// </summary>
	public Vector3 m_limitAnglesDown;

	public float m_DownAngle;

	public float m_UpAngle;

	private FPSCameraController CameraController;

	private bool m_IsAimed;

	private bool m_bDraging;

	private bool m_IsArrTarget;

	private float SphereRadius = 2f;

	private float detectDistance = 100f;

	private float aimAssistSpeed = 20f;

	private PlayerData m_playerData;

	private RaycastHit hitInfo;

	/// <summary>
	/// Assist-aim state, advanced by Update each frame only while PlayerDataManager's IsAssistAim
	/// is set.
	/// </summary>
	private CameraRootController.AssistAimStatus aimStatus = CameraRootController.AssistAimStatus.Detect;

	private Quaternion targetRot = Quaternion.identity;

	private Vector3 targetAngle = Vector3.zero;

	/// <summary>
	/// Guards the None state so that only one tick coroutine runs at a time.
	/// </summary>
	private bool once;

	private Transform m_TargetTransform;

	private Vector3 m_ScrennCenter = Vector3.zero;

	private Transform m_bodyPosTr;

	private bool m_IsSmoothRotate;

	private Vector3 m_targetRotation;

	public float CameraMoveSpeed
	{
		get
		{
			return this.m_cameraMoveSpeed;
		}
		// Each set also stores the value, as an int, in the player's touch sensitivity and saves
		// the player info.
		set
		{
			PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen = (int)value;
			this.m_cameraMoveSpeed = value;
			SaveManager.Instance.SavePlayerInfo(PlayerDataManager.GetInstance().P_playerinfo);
		}
	}

	public Vector3 RootAngle
	{
		set
		{
			this.m_RootAngle = value;
		}
	}

	private void Awake()
	{
		this.m_transform = base.transform;
		// A saved sensitivity of 0 or less keeps the default of 50.
		if (PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen > 0)
		{
			this.m_cameraMoveSpeed = PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen;
		}
		// The victory offset is built from this transform's axes at Awake: 1 back, 0.45 down and
		// 0.25 left. It is later used as a target local position.
		this.m_vectoyPosition = -base.transform.forward * 1f + -base.transform.up * 0.45f + -base.transform.right * 0.25f;
		this.m_vectoyRotation = new Vector3(-8f, 0f, 0f);
		this.m_RotationDis = new Vector3(0f, 0f, 0f);
		this.RegisterAll();
	}

	private void RegisterAll()
	{
		vp_GlobalEvent<int>.Register(EventName.SIGHTENEMY, new vp_GlobalCallback<int>(this.Aimed));
		vp_GlobalEventReturn<CameraRootController>.Register(EventName.GETCAMARE, new vp_GlobalCallbackReturn<CameraRootController>(this.GetCameraFunction));
		vp_GlobalEvent.Register(EventName.GAMESUCESS, new vp_GlobalCallback(this.EventGameSucess));
	}

	private void OnDestroy()
	{
		this.UnregisterAll();
	}

	private void UnregisterAll()
	{
		vp_GlobalEvent<int>.Unregister(EventName.SIGHTENEMY, new vp_GlobalCallback<int>(this.Aimed));
		vp_GlobalEventReturn<CameraRootController>.Unregister(EventName.GETCAMARE, new vp_GlobalCallbackReturn<CameraRootController>(this.GetCameraFunction));
		vp_GlobalEvent.Unregister(EventName.GAMESUCESS, new vp_GlobalCallback(this.EventGameSucess));
	}

	/// <summary>
	/// Answers GETCAMARE requests with this instance.
	/// </summary>
	public virtual CameraRootController GetCameraFunction()
	{
		return this;
	}

	private void Start()
	{
		// The starting local angles become both the running angle and the centre for all clamping,
		// so Start must run before any drag input is applied.
		this.m_RootAngle = base.transform.localEulerAngles;
		this.m_limitOrgAngles = base.transform.localEulerAngles;
		this.m_limitAnglesDown = new Vector3(-this.m_limitAnglesDown.x, -this.m_limitAnglesDown.y, 0f);
		this.LoadConfig();
		this.CameraController = GameObject.Find("Main Camera").GetComponent<FPSCameraController>();
		// The main camera's FPSCameraController is found by the object name "Main Camera".
		this.m_cameraSpeedFactor = this.CameraController.minFov / this.CameraController.maxFov;
		this.m_ScrennCenter = new Vector3((float)Screen.width / 2f, (float)Screen.height / 2f, Camera.main.transform.position.z);
		this.m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
	}

	private void Update()
	{
		if (PlayerDataManager.GetInstance().IsAssistAim)
		{
			switch (this.aimStatus)
			{
			case CameraRootController.AssistAimStatus.Detect:
				this.AimDetect();
				break;
			case CameraRootController.AssistAimStatus.Move:
				this.MoveAim();
				break;
			case CameraRootController.AssistAimStatus.None:
				if (!this.once)
				{
					this.targetRot = Quaternion.identity;
					this.once = true;
					// On entering None, targetRot is reset and detection resumes after a 0.25 s
					// delay through tick.
					base.StartCoroutine(this.tick());
				}
				break;
			}
		}
	}

	private void FixedUpdate()
	{
		this.UpdateToCenter();
	}

	public void RotateToCenter()
	{
		this.m_IsSmoothRotate = true;
		this.m_targetRotation = new Vector3(5f, 0f, 0f);
	}

	/// <summary>
	/// Runs in FixedUpdate, so deltaTime is the fixed step. Touch input stays disabled while the
	/// turn runs. The turn ends within 4.5 degrees of the target, and the final angle is copied
	/// into m_RootAngle so the next drag continues from it.
	/// </summary>
	private void UpdateToCenter()
	{
		if (this.m_IsSmoothRotate)
		{
			BattleUIManager.Instance.SetTouchEnable(false);
			// This sets the world rotation, not the local one, toward (5, 0, 0).
			this.m_transform.rotation = Quaternion.Lerp(this.m_transform.rotation, Quaternion.Euler(this.m_targetRotation), Time.deltaTime * 10f);
			if (Quaternion.Angle(this.m_transform.rotation, Quaternion.Euler(this.m_targetRotation)) < 4.5f)
			{
				BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_CameraRoot);
				BattleUIManager.Instance.SetTouchEnable(true);
				this.m_IsSmoothRotate = false;
				this.m_RootAngle = this.m_transform.localEulerAngles;
			}
		}
	}

	public void OnDrop(PointerEventData eventData)
	{
		this.m_bDraging = false;
		// Ending a drag goes through None, so assist aim waits 0.25 s before it looks for targets
		// again.
		this.aimStatus = CameraRootController.AssistAimStatus.None;
	}

	public void OnDrag(PointerEventData eventData)
	{
		this.m_bDraging = true;
		// Dragging clears the chosen aim point, so the next detection picks a new one.
		this.m_TargetTransform = null;
	}

	private IEnumerator tick()
	{
		yield return new WaitForSeconds(0.25f);
		this.aimStatus = CameraRootController.AssistAimStatus.Detect;
		this.once = false;
		yield break;
	}

	private void AimDetect()
	{
		if (this.m_bDraging)
		{
			return;
		}
		Transform transform = Camera.main.transform;
		Ray ray = new Ray(transform.position, transform.forward);
		// The sphere cast has a 2 unit radius and a 100 unit reach along the camera's forward
		// axis, and hits only the Enemy layer. It does nothing while the player is moving the
		// view.
		if (Physics.SphereCast(ray, this.SphereRadius, out this.hitInfo, this.detectDistance, 1 << Layers.Enemy) && this.AimMoveEnable())
		{
			EnemyModel component = ColliderCache.Instance.GetRoot(this.hitInfo.collider.gameObject).GetComponent<EnemyModel>();
			Vector2 enemyPos = new Vector2(component.transform.position.x, component.transform.position.z);
			Vector2 cameraPos = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z);
			float distance = Vector2.Distance(enemyPos, cameraPos);
			// A dead enemy, or one less than 5 units away on the horizontal plane, cancels the
			// assist and clears the target.
			if (component.Enemy_CurrentHp <= 0f || distance < 5f)
			{
				this.aimStatus = CameraRootController.AssistAimStatus.None;
				this.m_TargetTransform = null;
			}
			else if (component != null)
			{
				// The aim point is chosen once per target and kept until it is cleared. It is
				// whichever of HitPoint or the last BodyPoint appears nearer the screen centre.
				if (this.m_TargetTransform == null)
				{
					if (component.BodyPoint.Length > 0)
					{
						this.m_bodyPosTr = component.BodyPoint[component.BodyPoint.Length - 1].transform;
					}
					else
					{
						LogSystem.Logger.LogError("target is null !");
					}
					if (Vector3.Distance(this.m_ScrennCenter, Camera.main.WorldToScreenPoint(component.HitPoint.transform.position)) > Vector3.Distance(this.m_ScrennCenter, Camera.main.WorldToScreenPoint(this.m_bodyPosTr.position)))
					{
						this.m_TargetTransform = this.m_bodyPosTr;
					}
					else
					{
						this.m_TargetTransform = component.HitPoint.transform;
					}
				}
				if (this.m_TargetTransform != null)
				{
					Vector3 forward = this.m_TargetTransform.position - Camera.main.transform.position;
					this.targetRot = Quaternion.LookRotation(forward);
					Vector3 eulerAngles = this.targetRot.eulerAngles;
					Vector3 localEulerAngles = Camera.main.transform.localEulerAngles;
					// The world angles of the look direction minus the camera's local angles give
					// the root rotation MoveAim steers to.
					this.targetAngle = eulerAngles - localEulerAngles;
					this.aimStatus = CameraRootController.AssistAimStatus.Move;
					this.m_IsArrTarget = false;
				}
			}
		}
	}

	private void MoveAim()
	{
		// Only leaves early when aiming is blocked and a drag is in progress; blocked input alone
		// still lets the step run.
		if (!this.AimMoveEnable() && this.m_bDraging)
		{
			this.aimStatus = CameraRootController.AssistAimStatus.None;
			return;
		}
		// The target counts as reached only if SIGHTENEMY reported aimed and the rotation is
		// within 0.1 degrees. Otherwise the state returns to Detect, so Detect and Move alternate
		// each frame and the target direction is recomputed as it moves.
		if (this.m_IsAimed && 0.1f > Quaternion.Angle(base.transform.rotation, Quaternion.Euler(this.targetAngle)))
		{
			this.aimStatus = CameraRootController.AssistAimStatus.None;
			this.m_IsArrTarget = true;
			this.m_TargetTransform = null;
		}
		else
		{
			this.aimStatus = CameraRootController.AssistAimStatus.Detect;
		}
		// The angle is stored before this frame's slerp, and its offset from the start is
		// broadcast as "CurAngle".
		this.m_RootAngle = base.transform.localEulerAngles;
		vp_GlobalEvent<Vector3>.Send("CurAngle", this.m_RootAngle - this.m_limitOrgAngles);
		base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.Euler(this.targetAngle), Time.deltaTime * this.aimAssistSpeed);
	}

	private bool AimMoveEnable()
	{
		bool result = true;
		// Touches are checked only when mouse button 0 is not held. Any moving touch, mouse
		// movement while the button is held, or having already arrived on an aimed target blocks
		// assist movement.
		if (Input.GetMouseButton(0))
		{
			if (Input.GetAxis("Mouse X") != 0f || Input.GetAxis("Mouse Y") != 0f)
			{
				result = false;
			}
		}
		else if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Moved)
				{
					result = false;
				}
			}
		}
		if (this.m_IsAimed && this.m_IsArrTarget)
		{
			result = false;
		}
		return result;
	}

	private void Aimed(int _value)
	{
		// Only the value 1 marks the view as aimed; any other value clears it.
		if (_value == 1)
		{
			this.m_IsAimed = true;
		}
		else
		{
			this.m_IsAimed = false;
		}
	}

	private void LoadConfig()
	{
		this.m_DownAngle = 45f;
		this.m_UpAngle = 100f;
	}

	public float GetAngleUnit()
	{
		return 10f;
	}

	public float GetSpeedUnit()
	{
		return 10f;
	}

	public Vector3 GetAnglesUpUnit()
	{
		return new Vector3(10f, 20f, 0f);
	}

	public Vector3 GetAnglesDownUnit()
	{
		return new Vector3(-10f, -20f, 0f);
	}

	public void UpDateCameraRoot(Vector2 _value)
	{
		if (PlayerDataManager.GetInstance().m_IsGameOver)
		{
			return;
		}
		// First-person mode uses the weapon's aim_angle as the angle speed; otherwise m_UpAngle
		// (100) is used.
		float angleSpeed = 0f;
		if (this.m_playerData.m_IsFirst)
		{
			this.m_cameraSpeedFactor = 1f;
			this.m_DownAngle = (float)this.m_playerData.WeaponData.aim_angle;
			angleSpeed = this.m_DownAngle;
		}
		else
		{
			this.m_cameraSpeedFactor = 1f;
			angleSpeed = this.m_UpAngle;
		}
		if (_value != Vector2.zero)
		{
			// The drag is scaled by angleSpeed * 2^(m_cameraMoveSpeed / 50), and vertical drag is
			// also scaled by yFactor and inverted. Example: y = 0.01, angle speed 100, sensitivity
			// 50 gives a pitch change of -0.01 * 100 * 2 * 0.5 = -1 degree.
			float pitch = this.m_RootAngle.x - _value.y * (angleSpeed * Mathf.Pow(2f, this.m_cameraMoveSpeed / 50f)) * this.yFactor;
			pitch = this.limitValue(pitch, this.m_limitAnglesUp.x + this.m_limitOrgAngles.x, this.m_limitAnglesDown.x + this.m_limitOrgAngles.x, this.m_limitOrgAngles.x);
			float yaw = this.m_RootAngle.y + _value.x * (angleSpeed * Mathf.Pow(2f, this.m_cameraMoveSpeed / 50f));
			yaw = this.limitValue(yaw, this.m_limitAnglesUp.y + this.m_limitOrgAngles.y, this.m_limitAnglesDown.y + this.m_limitOrgAngles.y, this.m_limitOrgAngles.y);
			this.m_RootAngle = new Vector3(pitch, yaw, 0f);
			base.transform.localEulerAngles = this.m_RootAngle;
			// Stores the offset from the starting angles on the player data.
			this.m_playerData.m_cureentOrAngles = this.m_RootAngle - this.m_limitOrgAngles;
		}
	}

	/// <summary>
	/// Clamps an angle between the bounds and allows for the 0-360 range of Euler angles. A value
	/// more than 180 past the centre is shifted by 360 and checked again, with 0.5 of slack.
	/// Example: centre 0, bounds ±30: 350 becomes -10 and is kept, while 200 becomes -160 and
	/// clamps to -30.
	/// </summary>
	private float limitValue(float curvalue, float limitvalueup, float limitvaluedown, float limitOrg)
	{
		if (curvalue > limitvalueup)
		{
			if (curvalue > limitOrg + 180f)
			{
				float wrapped = this.limitValue(curvalue - 360f, limitvalueup, limitvaluedown, limitOrg);
				if (wrapped <= limitvalueup + 0.5f && wrapped >= limitvaluedown - 0.5f)
				{
					return wrapped;
				}
			}
			return limitvalueup;
		}
		if (curvalue < limitvaluedown)
		{
			if (curvalue < limitOrg - 180f)
			{
				float wrapped = this.limitValue(curvalue + 360f, limitvalueup, limitvaluedown, limitOrg);
				if (wrapped <= limitvalueup + 0.5f && wrapped >= limitvaluedown - 0.5f)
				{
					return wrapped;
				}
			}
			return limitvaluedown;
		}
		return curvalue;
	}

	public void EventGameSucess()
	{
		Vector3 localEulerAngles = base.transform.localEulerAngles;
		// For each axis, the shorter of the two signed differences is kept. Example: pitch 350
		// against a victory pitch of -8 gives 358 or -2, so -2 is used. Yaw is measured against
		// the starting yaw instead.
		if (Mathf.Abs(localEulerAngles.x - this.m_vectoyRotation.x) < Mathf.Abs(localEulerAngles.x - this.m_vectoyRotation.x - 360f))
		{
			this.m_RotationDis.x = localEulerAngles.x - this.m_vectoyRotation.x;
		}
		else
		{
			this.m_RotationDis.x = localEulerAngles.x - this.m_vectoyRotation.x - 360f;
		}
		if (Mathf.Abs(localEulerAngles.y - this.m_limitOrgAngles.y) < Mathf.Abs(localEulerAngles.y - this.m_limitOrgAngles.y - 360f))
		{
			this.m_RotationDis.y = localEulerAngles.y - this.m_limitOrgAngles.y;
		}
		else
		{
			this.m_RotationDis.y = localEulerAngles.y - this.m_limitOrgAngles.y - 360f;
		}
		this.m_RotationDis.z = localEulerAngles.z - this.m_limitOrgAngles.z;
		// Started by name, so StopCoroutine("lerpRotation") can stop it.
		base.StartCoroutine("lerpRotation", 1f);
		base.StartCoroutine(this.InterpolationChange(base.gameObject, this.m_vectoyPosition, Vector3.zero, 3f));
	}

	private IEnumerator lerpRotation(float _value)
	{
		float tim = _value;
		while (tim > 0f)
		{
			tim -= Time.deltaTime;
			// Removes 1/_value of the stored difference per second, so the full turn takes about
			// _value seconds. Each frame also cancels the current roll.
			base.transform.Rotate(new Vector3(-this.m_RotationDis.x * Time.deltaTime / _value, -this.m_RotationDis.y * Time.deltaTime / _value, -base.transform.localEulerAngles.z));
			yield return null;
		}
		yield break;
	}

	private IEnumerator InterpolationChange(GameObject _gameobject, Vector3 _position, Vector3 _rotation, float _time)
	{
		float tim = _time;
		while (tim > 0f)
		{
			tim -= Time.deltaTime;
			if (_position != Vector3.zero)
			{
				// Lerps with t = _time * deltaTime toward the victory offset for _time seconds.
				// The _position argument only switches this on; the target is always
				// m_vectoyPosition.
				base.transform.localPosition = Vector3.Lerp(base.transform.localPosition, this.m_vectoyPosition, _time * Time.deltaTime);
			}
			yield return null;
		}
		yield break;
	}
}
