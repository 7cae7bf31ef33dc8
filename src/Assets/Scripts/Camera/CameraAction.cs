/*
 * Drives a child camera through one configured shot. Awake copies the main camera's pose and field
 * of view onto the child camera. InitCamera loads a CameraConfig row by ID, picks a target object,
 * applies the target FOV and leaves the camera disabled. PlayAction, which must follow InitCamera,
 * enables the camera and uses TimerUtil to schedule separate delayed move, rotate and FOV changes,
 * each run as a coroutine or an instant jump. An optional disable timer clears and later sets
 * m_AcmeraAcionOver, which CameraManager polls; the fade methods are separate public calls that
 * animate the alpha of a child Image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 摄像机镜头组
/// </summary>

public class CameraAction : MonoBehaviour
{
    private int m_ID;
    private int m_Enable;
    private int m_targetObj;
    private float m_moveSpeed;
    private int m_moveType;
    private float m_moveDelay;

    private float m_TargetFOV;
    private float m_ChangeTime;
    private int m_ChangeType;
    private float m_ChangeDelay;

    private float m_rotateSpeed;
    private int m_rotateType;
    private float m_rotateDelay;

    private float m_FadeIn;
    private float m_FadeOut;

    private float m_disenableTime;


    private Camera m_camera;
    private Quaternion m_targetRotation;

    private Color m_color;
    private Image m_backImage;

    private float m_curFadeAlpha;
    private int m_FadeDir = 1;

    private GameObject m_TarGameObject;

    public bool m_AcmeraAcionOver;


    void Awake()
    {
        // GetComponentInChildren also checks this object itself, so a camera on the same object is
        // found too.
        m_camera = GetComponentInChildren<Camera>();
        if(m_camera == null)
        {
        }
        // Starting from the main camera's pose means a move or rotate shot begins from the current
        // view.
        m_camera.transform.eulerAngles =  Camera.main.transform.eulerAngles;
        m_camera.transform.position = Camera.main.transform.position;
        m_camera.fieldOfView =  Camera.main.fieldOfView;

        m_backImage = GetComponentInChildren<Image>();
        // Only the alpha of this color is animated by FadeCamera; its RGB comes from GUI.color.
        m_color = GUI.color;
    }

	void OnDestroy()
    {
		
	}

	// Use this for initialization
	void Start()
    {
		
	}
	
	// Update is called once per frame
	void Update()
    {
		
	}


    /// <summary>
    /// Each value is looked up by the ID's string form and stored in fields that the delayed
    /// actions read later.
    /// </summary>
    private void LoadCameraConfig(int _ID)
    {
        m_Enable = CameraConfig.Instance().getIntById(_ID.ToString(), "Enable");

        m_targetObj = CameraConfig.Instance().getIntById(_ID.ToString(), "targetObj");
        m_moveSpeed = CameraConfig.Instance().getFloatById(_ID.ToString(), "moveSpeed");
        m_moveType = CameraConfig.Instance().getIntById(_ID.ToString(), "moveType");
        m_moveDelay = CameraConfig.Instance().getFloatById(_ID.ToString(), "moveDelay");

        m_TargetFOV = CameraConfig.Instance().getFloatById(_ID.ToString(), "TargetFOV");
        m_ChangeTime = CameraConfig.Instance().getFloatById(_ID.ToString(), "ChangeTime");
        m_ChangeType = CameraConfig.Instance().getIntById(_ID.ToString(), "ChangeType");
        m_ChangeDelay = CameraConfig.Instance().getFloatById(_ID.ToString(), "ChangeDelay");

        m_rotateType = CameraConfig.Instance().getIntById(_ID.ToString(), "rotateType");
        m_rotateSpeed = CameraConfig.Instance().getFloatById(_ID.ToString(), "rotateSpeed");
        m_rotateDelay = CameraConfig.Instance().getFloatById(_ID.ToString(), "rotateDelay");

        m_FadeIn = CameraConfig.Instance().getFloatById(_ID.ToString(), "FadeIn");
        m_FadeOut = CameraConfig.Instance().getFloatById(_ID.ToString(), "FadeOut");

        m_disenableTime = CameraConfig.Instance().getFloatById(_ID.ToString(), "disenableTime");

        // Enable chooses the move/rotate target: -1 leaves it null, 0 uses the main camera and 1
        // looks up an object named "Cam_" plus targetObj. With a null target, DelayMoveAction and
        // DelayRotateAction return early, so only the FOV change runs.
        switch (m_Enable)
        {
            case -1:
                break;
            case 0:
                m_camera.transform.eulerAngles = Camera.main.transform.eulerAngles;
                m_TarGameObject = Camera.main.transform.gameObject;
                break;
            case 1:
                m_TarGameObject = GameObject.Find("Cam_" + m_targetObj);
                if (m_TarGameObject == null) LogSystem.Logger.LogWarning("get Cam_ failed !");
                break;
        }
    }

    public void InitCamera(int _ID)
    {
        LoadCameraConfig(_ID);

        switch (m_Enable)
        {
            // Returning here leaves the camera's FOV and enabled state unchanged.
            case -1:
                {
                    LogSystem.Logger.LogWarning("DisAble !");
                    return;
                }
            case 0:
                {
                    m_camera.transform.eulerAngles = Camera.main.transform.eulerAngles;
                    break;
                }
            case 1:
                {
                    break;
                }
        }
        // The FOV is set here, so the later FovToTarget usually starts with the current FOV
        // already equal to the target.
        m_camera.fieldOfView = m_TargetFOV;
        // The camera stays off until PlayAction turns it on.
        m_camera.enabled = false;

        // Both fade times negative means no fade, so the overlay image is hidden.
        if (m_FadeIn < 0 && m_FadeOut < 0)
            m_backImage.enabled = false;
    }

    void Disablecamera()
    {
        m_camera.enabled = false;
        m_AcmeraAcionOver = true;
    }

    public void PlayAction()
    {
        switch (m_Enable)
        {
            case -1:
                {
                    LogSystem.Logger.LogWarning("DisAble !");
                    return;
                }
            case 0:
                {
                    
                    break;
                }
            case 1:
                {
                    break;
                }
        }
        // A positive disenableTime keeps the shot marked unfinished until Disablecamera runs.
        // Otherwise the shot counts as over at once and the camera stays enabled.
        if (m_disenableTime > 0)
        {
            m_AcmeraAcionOver = false;
            TimerUtil.In(m_disenableTime, Disablecamera);
        }
        else
            m_AcmeraAcionOver = true;
        m_camera.enabled = true;

        // The three delays are independent, so move, rotate and FOV changes can start at different
        // times or overlap.
        TimerUtil.In(m_moveDelay, DelayMoveAction);
        TimerUtil.In(m_rotateDelay, DelayRotateAction);
        TimerUtil.In(m_ChangeDelay, DelayFovAction);
        
    }

    private void DelayMoveAction()
    {
        if (m_TarGameObject == null)
            return;
        MoveToTarget(m_TarGameObject.transform.position, m_moveType, m_moveSpeed);
    }

    private void DelayRotateAction()
    {
        if (m_TarGameObject == null)
            return;
        RotateToTarget(m_TarGameObject.transform, m_rotateType, m_rotateSpeed);
    }

    private void DelayFovAction()
    {
        FovToTarget(m_TargetFOV, m_ChangeType, m_ChangeTime );
    }

    #region 移动相关方法
    /// <summary>
    /// Type 0 does nothing, type 1 glides over frames and type 2 jumps at once. _time is used as a
    /// rate, not a duration.
    /// </summary>
    public void MoveToTarget(Vector3 _target,int _type, float _time = 0 )
    {
       
        switch (_type)
        {
            case 0:
                break;
            case 1:
                StartCoroutine(MoveCamera(_target,_time));
                break;
            case 2:
                m_camera.transform.position = _target;
                break;
        }
    }

    IEnumerator MoveCamera(Vector3 _targetPosition,float _time)
    {
        // Each frame covers a fixed fraction of the remaining distance. For example, _time 2 with
        // deltaTime 0.016 closes 3.2% of the gap per frame, slowing as it nears the target, until
        // it is within 0.05 units.
        while (Vector3.Distance(_targetPosition, m_camera.transform.position) > 0.05f)
        {
            m_camera.transform.position = Vector3.Lerp(m_camera.transform.position, _targetPosition, Time.deltaTime * _time);
            yield return null;
        }

    }
    #endregion

    #region 旋转相关方法
    /// <summary>
    /// Same type codes as MoveToTarget: 0 does nothing, 1 turns over frames and 2 copies the Euler
    /// angles at once.
    /// </summary>
    public void RotateToTarget(Transform _target, int _type, float _time = 0)
    {
        switch (_type)
        {
            case 0:
                break;
            case 1:
                StopCoroutine("RorateCamera");
                StartCoroutine(RorateCamera(_target, _time));
                break;
            case 2:
                m_camera.transform.eulerAngles = _target.eulerAngles;
                break;
        }
    }

    IEnumerator RorateCamera(Transform _target, float _time)
    {
        // The target Transform is read every frame, so the camera follows it if it turns. The loop
        // ends once the camera is within 1 degree.
        while (Quaternion.Angle(m_camera.transform.rotation, _target.rotation) > 1.0f)
        {
            m_camera.transform.rotation = Quaternion.Lerp(m_camera.transform.rotation, _target.rotation, Time.deltaTime * _time);
            yield return null;
        }
    }
    #endregion

    #region 淡入淡出相关方法
    public void CameraFadeIn()
    {
        // m_FadeDir sets both the step sign and the stop test in FadeCamera.
        m_FadeDir = 1;
        StartCoroutine(FadeCamera(1));
    }

    public void CameraFadeOut()
    {
        m_FadeDir = -1;
        StartCoroutine(FadeCamera(0));
    }

    /// <summary>
    /// Alpha moves 0.1 per frame toward _target and stops once it reaches or passes it, so a full
    /// 0-to-1 fade takes about 10 frames. m_curFadeAlpha persists between calls, so a fade out
    /// starts wherever the last fade in stopped.
    /// </summary>
    IEnumerator FadeCamera(float _target)
    {
        while ((_target - m_curFadeAlpha) * m_FadeDir > 0f)
        {
            m_color = GUI.color;
            m_curFadeAlpha += m_FadeDir * 0.1f;
            m_color.a = m_curFadeAlpha;
            m_backImage.color = m_color;
            yield return null;
        }
    }
    #endregion

    #region 视野距离改变相关方法
    /// <summary>
    /// Computes a signed rate in degrees per second from the span and the duration. For example, a
    /// current FOV of 60, a target of 40 and a ChangeTime of 2 give down 40, up 60 and speed -10.
    /// </summary>
    private void FovToTarget(float _TargetFOV,int _ChangeType, float _ChangeTime = 0)
    {
        float down;
        float up;
        float speed = 1;

        if (_TargetFOV > m_camera.fieldOfView)
        {
            up = _TargetFOV;
            down = m_camera.fieldOfView;
        }
        else
        {
            up = m_camera.fieldOfView;
            down = _TargetFOV;
            speed = -1;
        }
        // When the FOV already equals the target, the span is zero, so a nonzero ChangeTime gives
        // zero speed and the coroutine just holds and then snaps to the target.
        speed *= (up - down) / _ChangeTime;

        switch (_ChangeType)
        {
            case 0:
                break;
            case 1:
                StartCoroutine(CameraMoveFov(_TargetFOV, speed,_ChangeTime, down, up));
                break;
            case 2:
                m_camera.fieldOfView = _TargetFOV;
                break;
        }
    }

    /// <summary>
    /// The wait loop runs only when narrowing the FOV and _delay is positive. FovToTarget passes no
    /// delay, so in this path it never waits.
    /// </summary>
    IEnumerator CameraMoveFov(float _targetFov, float _speed, float _time, float _down, float _up, float _delay = 0)
    {
        float _fov = m_camera.fieldOfView;

        if (_fov > _targetFov)
        {
            while (_delay > 0)
            {
                _delay -= Time.deltaTime;
                yield return null;
            }
        }

        float tim = _time;
        while (tim > 0)
        {
            tim -= Time.deltaTime;
            _fov += _speed * Time.deltaTime;
            // Clamping to the start and target bounds stops frame-time overshoot from pushing the
            // FOV past the target.
            _fov = Mathf.Clamp(_fov, _down, _up);
            m_camera.fieldOfView = _fov;

            yield return null;
        }

        // Snapping at the end removes any remainder left by the last frame's step.
        m_camera.fieldOfView = _targetFov;

    }
    #endregion
}
