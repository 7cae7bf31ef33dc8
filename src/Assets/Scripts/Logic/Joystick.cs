/*
 * Turns touch drags on the play screen into camera rotation. Awake marks the current scene, starts
 * background music, registers global event handlers and turns on the crosshair children, and
 * OnDestroy unregisters the handlers. UI drag callbacks set m_bDraging and forward the pointer
 * data to the camera controller. While a drag is active, the joystick is shown and
 * SetTouchEnable(true) has been called, Update runs UpdateJoyStickChange each frame. That method
 * turns finger movement since the last frame into a delta scaled by a 1280x720 reference size,
 * passes the delta to the camera and switches aim assist by horizontal direction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IDragHandler, IDropHandler, IEndDragHandler
{
    private bool m_UseMobileInput;
    private Vector2 m_direction = Vector2.zero;
    private CameraRootController m_camera;
    private bool m_IsTouch;
    private bool m_isShowButton = true;
    private bool m_firstPoint;
    private int m_touchCount;
    /// <summary>
    /// Last known screen position for each touch index, in five slots, so each frame only the
    /// motion since the previous frame is measured.
    /// </summary>
    private Vector2[] m_basePoint;
    private CrossHairSight m_CrossHairSight;
    /// <summary>
    /// These are a fixed reference resolution, not the device screen, so a pixel delta is always
    /// divided by 1280 and 720 whatever the real screen size.
    /// </summary>
    private float sceenWidth = 1280;
    private float sceenHeight = 720;
    private bool m_bDraging;
    /// <summary>
    /// Defaults to false, so no camera motion happens until SetTouchEnable(true) is called.
    /// </summary>
    private bool m_bTouch;

    private void Awake()
    {
        GlobalData.m_curScene = "PlayScene";
        AudioMusicManager.PlayMusicByID(GameDefine.BG_in_music);
        vp_GlobalEvent.Register(EventName.CAMERAMOVE, new vp_GlobalCallback(EventCameraMove));
        vp_GlobalEvent.Register(EventName.PLAYARRIVE, new vp_GlobalCallback(PlayerArrive));
        EnableCrosshair();
    }

    private void EnableCrosshair()
    {
        // Each child path must exist, because Transform.Find returns null and SetActive would then
        // throw.
        transform.Find("Crosshair/FireCrosshair").gameObject.SetActive(true);
        transform.Find("Crosshair/CrouchCrosshair").gameObject.SetActive(true);
        transform.Find("Crosshair/snipeCrossHair").gameObject.SetActive(true);

    }

    private void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.CAMERAMOVE, new vp_GlobalCallback(EventCameraMove));
        vp_GlobalEvent.Unregister(EventName.PLAYARRIVE, new vp_GlobalCallback(PlayerArrive));
    }

    private void EventCameraMove()
    {

    }

    private void PlayerArrive()
    {
        BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_commom);
    }
    // Use this for initialization
    void Start()
    {
        m_UseMobileInput = false;
        // Five slots, so base-point tracking covers touch indices 0 to 4.
        m_basePoint = new Vector2[5];
        m_touchCount = 0;
        // The camera is fetched once through a global event, and the drag handlers below check it
        // for null before forwarding to it.
        m_camera = vp_GlobalEventReturn<CameraRootController>.Send(EventName.GETCAMARE);
        // A locked floating joystick gets an invisible image and sets m_isShowButton to false,
        // which also stops Update from running the touch step.
        if (LevelLockManager.Instance().GetInterfaceIsLock((int)LevelLockEnum.floatJoyStick))
        {
            SetButtonStatus(false);
        }
        else
        {
            SetButtonStatus(true);
        }
        Transform trans = vp_GlobalEventReturn<Transform>.Send(EventName.GETUISLIP);
        // The crosshair sight is optional and is only looked up when the event returns a
        // transform.
        if (trans)
        {
            m_CrossHairSight = trans.GetComponent<CrossHairSight>();
        }


    }

    public void SetTouchEnable(bool _value)
    {
        m_bTouch = _value;
    }

    #region Drag
    public void OnDrop(PointerEventData eventData)
    {
        m_bDraging = false;
        // Clearing these makes the next frame with touches see a count change and capture fresh
        // base points, rather than measuring a jump from positions left over from the old drag.
        m_firstPoint = false;
        m_touchCount = 0;
        if (m_camera)
        {
            m_camera.OnDrop(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Ending a drag is handled exactly like a drop.
        OnDrop(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_bDraging = true;
        if (m_camera)
        {
            m_camera.OnDrag(eventData);
        }
    }
    #endregion
    // Update is called once per frame
    void Update()
    {
        //移动端

        if (m_bDraging && m_isShowButton && m_bTouch)
        {
            // Runs only when all three gates hold: a drag in progress, the joystick allowed, and
            // touch enabled.
            UpdateJoyStickChange();
        }
        #region desktopUpdate
        //桌面端		
        if (Input.GetButtonDown("Fire1"))
        {
            // Remembers where the mouse was pressed, in slot 0, and marks the press as active
            // until the button is released.
            m_basePoint[0] = Input.mousePosition;
            m_IsTouch = true;
        }
        if (Input.GetButtonUp("Fire1"))
        {
            m_IsTouch = false;
        }
        #endregion
    }

    void UpdateJoyStickChange()
    {
        //移动端
        m_UseMobileInput = true;
        //桌面端
        if (Input.GetMouseButton(0) && !m_UseMobileInput)
        {
            //鼠标移动距离
            m_direction.x = Input.GetAxis("Mouse X") * 4 / sceenWidth;
            m_direction.y = Input.GetAxis("Mouse Y") * 4 / sceenHeight;
            if (m_IsTouch)
            {
                Vector3 end = Input.mousePosition;
                //轴移动的摇杆
                Vector2 direction = new Vector2((end.x - m_basePoint[0].x) / sceenWidth, (end.y - m_basePoint[0].y) / sceenHeight);
                m_camera.UpDateCameraRoot(direction);
                m_basePoint[0] = end;

                if (m_CrossHairSight)
                {
                    if (m_direction.x > 0)
                    {
                        m_CrossHairSight.aimAssist(false);
                    }
                    else if (m_direction.x < 0)
                    {
                        m_CrossHairSight.aimAssist(true);
                    }
                }
            }
        }
        else
        {
            m_direction = Vector2.zero;
        }

        if (Input.touchCount > 0)
        {
            // A change in finger count can move touches to different indices, so every base point
            // is captured again this frame and no delta is applied.
            if (m_touchCount != Input.touchCount)
            {
                m_firstPoint = true;
            }
            if (m_firstPoint)
            {
                // All five slots are cleared first so a slot whose finger has lifted does not keep
                // its old position.
                for (int i = 0; i < 5; i++)
                {
                    m_basePoint[i] = Vector2.zero;
                }
                for (int i = 0; i < Input.touchCount; i++)
                {
                    m_basePoint[i] = Input.GetTouch(i).position;
                }
                m_touchCount = Input.touchCount;
                m_firstPoint = false;
            }
            else
            {
                // The delta is the pixel offset from the base point divided by the reference size,
                // and the base point then moves to the current position. For example, a move from
                // (600,300) to (664,336) gives (64/1280, 36/720) = (0.05, 0.05). m_direction is
                // overwritten for each touch, so the last touch in index order decides the result.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Moved)
                    {
                        m_direction = new Vector2((Input.GetTouch(i).position.x - m_basePoint[i].x) / sceenWidth, (Input.GetTouch(i).position.y - m_basePoint[i].y) / sceenHeight);
                        m_basePoint[i] = Input.GetTouch(i).position;
                    }
                    else if (Input.GetTouch(i).phase == TouchPhase.Ended)
                    {
                        // A touch that ended clears the direction, but a later index that moved in
                        // the same frame can set it again.
                        m_direction = Vector2.zero;
                    }
                }
                // This is a dead zone. One pixel horizontally is 1/1280, about 0.00078, which is
                // under 0.001, so a single-pixel sideways move is ignored.
                if (Mathf.Abs(m_direction.x) > 0.001f || Mathf.Abs(m_direction.y) > 0.001f)
                {
                    m_camera.UpDateCameraRoot(m_direction);
                    // A rightward drag turns aim assist off, a leftward drag turns it on, and a
                    // purely vertical drag leaves it as it was.
                    if (m_direction.x > 0)
                    {
                        m_CrossHairSight.aimAssist(false);
                    }
                    else if (m_direction.x < 0)
                    {
                        m_CrossHairSight.aimAssist(true);
                    }
                }
            }
        }
        else
        {
            // With no fingers down, the tracking is reset so the next touch starts a fresh
            // snapshot.
            m_firstPoint = false;
            m_touchCount = 0;
        }
    }

    /// <summary>
    /// Returns the last value written, which stays unchanged in frames where Update skips the
    /// joystick step.
    /// </summary>
    public Vector2 getDirectionInfo()
    {
        return m_direction;
    }

    /// <summary>
    /// Alpha 0 hides the joystick image but leaves the object active. The same flag gates the
    /// per-frame camera update.
    /// </summary>
    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Color temp;
        if (m_isShowButton)
        {
            temp = new Color(1, 1, 1, 1);
        }
        else
        {
            temp = new Color(1, 1, 1, 0);
        }
        transform.Find("joystickImage").GetComponent<Image>().color = temp;
    }

    /// <summary>
    /// Changes the movement gate without touching the image color, unlike SetButtonStatus.
    /// </summary>
    public void setJoystickCanMove(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
    }
}
