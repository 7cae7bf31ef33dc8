/*
 * Drives the "move left" button with two separate flags. m_isShow is the momentary availability:
 * it is toggled by RUNSIDE events and UILeftMove, and when false the image is dimmed to 0.3 alpha.
 * m_isShowButton is the lock or visibility state: when false the image goes to alpha 0 and the
 * button is not interactable. A press sends LEFTMOVE only when both flags are true. UILeftMove
 * reports a guide step, disables both direction buttons and puts the crouch button into its crouch
 * state.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

//向左移动按钮
public class LeftDirectionButtonPress : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Public, so it can be set in the inspector and read by other scripts.
    /// </summary>
    public bool m_isShow = false;
    private bool m_isShowButton = true;
    private CrouchButtonPress crouch;
    private Color m_showColor;
    private RightDirectionButtonPress m_rightButton;

    private void Awake()
    {
        // The RUNSIDE payload is an int: 1 disables the button and any other value enables it.
        vp_GlobalEvent<int>.Register(EventName.RUNSIDE, new vp_GlobalCallback<int>(UpdateButtonStatus));
        vp_GlobalEvent.Register(EventName.UILEFTMOVE, new vp_GlobalCallback(UILeftMove));
    }

    void Start()
    {
        // An object named "rightDirection" must exist in the scene when Start runs.
        m_rightButton = GameObject.Find("rightDirection").GetComponent<RightDirectionButtonPress>();
        // This has to run before SetButtonStatus, because SetButtonStatus(true) copies
        // m_showColor, which is still the default transparent black until this line sets it.
        setButtonStatus(m_isShow);
        crouch = transform.parent.Find("crouchButton").GetComponent<CrouchButtonPress>();
        if (LevelLockManager.Instance().GetInterfaceIsLock((int)LevelLockEnum.LeftButton))
        {
            SetButtonStatus(false);
        }
        else
        {
            SetButtonStatus(true);
        }
        // After 0.5 seconds the button is hidden if CoversManager reports one or fewer positions.
        Invoke("DelayStart", 0.5f);

    }

    private void DelayStart()
    {
        if (CoversManager.Instance.GetPosListCount() <= 1)
        {
            SetButtonStatus(false);
        }
    }
    private void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.RUNSIDE, new vp_GlobalCallback<int>(UpdateButtonStatus));
        vp_GlobalEvent.Unregister(EventName.UILEFTMOVE, new vp_GlobalCallback(UILeftMove));
    }

    //设置相关显示
    public void setButtonStatus(bool isShow)
    {
        m_isShow = isShow;
        // This disables the Button component itself, which is separate from the interactable flag
        // set in SetButtonStatus.
        GetComponent<Button>().enabled = m_isShow;
        if (m_isShow)
        {
            m_showColor = new Color(1f, 1f, 1f, 1);
        }
        else
        {
            m_showColor = new Color(1f, 1f, 1f, 0.3f);
        }
        // While the button is hidden, alpha stays 0 whatever m_isShow becomes, and the dim or full
        // color is kept in m_showColor for when it is shown again.
        if (m_isShowButton)
        {
            GetComponent<Image>().color = m_showColor;
        }
        else
        {
            GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        }
    }

    //摄像头移动时，设置按键可点画面
    void UpdateButtonStatus(int type)
    {
        if (type == 1)
        {
            setButtonStatus(false);
        }
        else
        {
            setButtonStatus(true);
        }
    }

    void Update()
    {

    }


    //按下方向按钮事件（左侧方向按钮）
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        // Both the momentary state and the visibility state must allow a move.
        if (m_isShow && m_isShowButton)
        {
            vp_GlobalEvent.Send(EventName.LEFTMOVE);
        }
    }

    //UI左移
    void UILeftMove()
    {
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", (int)GUIDE.ClickLeftMove);
        // Both direction buttons are disabled so no other move can start from this screen state.
        m_rightButton.setButtonStatus(false);
        setButtonStatus(false);
        crouch.setCrouchStatus(true);
        crouch.changeCrossCircle();
    }

    public void pressLeftButton()
    {
    }


    /// <summary>
    /// 设置按键是否显示
    /// </summary>
    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Color temp;
        if (m_isShowButton)
        {
            // Restores whatever color the last setButtonStatus chose, full or dimmed.
            temp = m_showColor;
        }
        else
        {
            temp = new Color(1, 1, 1, 0);
        }
        GetComponent<Button>().interactable = buttonStatus;
        GetComponent<Image>().color = temp;
    }

}
