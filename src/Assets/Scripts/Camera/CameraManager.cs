/*
 * A lazily created singleton (a plain class, not a component) that coordinates camera shots.
 * CreateCamera either instantiates the ConfigCamera prefab once and reuses it, or adds a
 * CameraAction to a given camera, then initialises it with a config ID. playCameraAction starts
 * the shot and GetActionIsOver reports its completion flag. A separate path spawns a
 * CameraAnimationRoot prefab and controls its OrbitCamera animation, and ChangeCamera toggles
 * between the current camera and a stored recover camera.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 摄像机切换管理类
/// </summary>
public class CameraManager
{

    private static CameraManager m_instance;

    public GameObject m_cameraObj;
    public Camera m_curCamera;
    public Camera m_recoverCamera;
    public CameraAction m_cameraAction;
    public List<Transform> m_CameraTrans = new List<Transform>();
    public OrbitCamera m_OrbitCamera;
    GameObject m_CameraAnimationRoot;
    public static CameraManager GetInstance()
    {
        if (m_instance == null)
        {
            m_instance = new CameraManager();
        }
        return m_instance;
    }

    public void CreateCamera(int _ID,Camera _camera = null)
    {
        if (_camera == null)
        {
            // The prefab instance is created only on the first call and reused after that, so
            // later IDs reconfigure the same object.
            if (m_cameraObj == null)
            {
                GameObject obj = Resources.Load("actor/common/ConfigCamera") as GameObject;
                m_cameraObj = GameObject.Instantiate(obj) as GameObject;
                m_curCamera = m_cameraObj.GetComponentInChildren<Camera>();
            }
            m_cameraAction = m_cameraObj.GetComponentInChildren<CameraAction>();
        }
        else
        {
            m_curCamera = _camera;
            // Adding the component runs CameraAction.Awake at once, which finds the camera on this
            // object or its children and copies the main camera's view.
            _camera.gameObject.AddComponent<CameraAction>();
            m_cameraAction = _camera.gameObject.GetComponent<CameraAction>();
        }
        if (m_cameraAction == null)
        {
            LogSystem.Logger.LogError("m_cameraAction is null !!");
        }
        initCameraAction(_ID);
    }


    public void initCameraAction(int _ID)
    {
        m_cameraAction.InitCamera(_ID);
    }

    public void playCameraAction()
    {
        m_cameraAction.PlayAction();
    }
    /// <summary>
    /// 获取镜头动画播放是否是完毕
    /// </summary>
    public bool GetActionIsOver()
    {
        // If a CameraAction exists, its flag decides the result. Otherwise the result is true only
        // when no animation root exists.
        bool m_state = false;
        if (m_CameraAnimationRoot==null)
        {
            m_state = true;
        }
        if (m_cameraAction != null)
        {
            m_state = m_cameraAction.m_AcmeraAcionOver;
        }
        return m_state;
    }
    public void ChangeCamera()
    {
        // After the call, the recover camera has the current camera's old state and the current
        // camera has the opposite, so exactly one of them is on. SetRecoverCamera must be called
        // first.
        m_recoverCamera.enabled = m_curCamera.enabled;
        m_curCamera.enabled = !m_curCamera.enabled;
    }

    public void SetRecoverCamera(Camera _camera)
    {
        m_recoverCamera = _camera;
    }

    #region 动画镜头

    /// <summary>
    /// 播放镜头动画
    /// </summary>
    /// <param name="name">镜头动画名字</param>
    /// <param name="_Trapos">镜头的位置</param>
    public void PlayCamAnimation(string name, Transform _Trapos)
    {
        // Only one animation root is kept: any previous one is destroyed before the new one is
        // spawned.
        GameObject.Destroy(m_CameraAnimationRoot);

        GameObject _obj = Resources.Load("Camera/CameraAnimationRoot") as GameObject;
        m_CameraAnimationRoot = GameObject.Instantiate(_obj) as GameObject;
        m_CameraAnimationRoot.transform.position = _Trapos.position;
        // The root takes the main camera's orientation, so the animation plays relative to the
        // current view direction.
        m_CameraAnimationRoot.transform.eulerAngles = Camera.main.transform.eulerAngles;
        m_OrbitCamera = m_CameraAnimationRoot.GetComponent<OrbitCamera>();
        m_OrbitCamera.PlayAni(name);
    }
    public void StopCamAnimation()
    {
        m_OrbitCamera.StopAni();
    }
    #endregion
}
