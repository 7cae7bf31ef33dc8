/*
 * Drives the right-move button on the touch HUD by combining two states. setButtonStatus dims the
 * image and disables the Button, while SetButtonStatus hides the image fully and blocks
 * interaction. A press sends RIGHTMOVE only when both states allow it. The RUNSIDE and UIRIGHTMOVE
 * global events change the state from outside, and UIRIGHTMOVE also hands control to the crouch
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RightDirectionButtonPress :  MonoBehaviour, IPointerDownHandler {
    public bool m_isShow;
    private CrouchButtonPress crouch;
    private Color m_showColor;
    private LeftDirectionButtonPress m_leftDirection;
    private bool m_isShowButton = true;

    void Awake(){
		vp_GlobalEvent<int>.Register(EventName.RUNSIDE, UpdateButtonStatus);
		vp_GlobalEvent.Register(EventName .UIRIGHTMOVE , UIRightMove );
	}
	// Use this for initialization
	void Start () {
		// Runs first so that m_showColor holds a real value before SetButtonStatus below copies
		// it.
		setButtonStatus (m_isShow);
		crouch = transform.parent.Find ("crouchButton").GetComponent<CrouchButtonPress> ();
		m_leftDirection = GameObject.Find("leftDirection").GetComponent<LeftDirectionButtonPress>();
        if(LevelLockManager.Instance().GetInterfaceIsLock(3))
            SetButtonStatus(false);
        else
            SetButtonStatus(true);

        // After half a second the button is hidden if CoversManager reports one position or none.
        Invoke("DelayStart", 0.5f);
    }

    void DelayStart()
    {
        if(CoversManager.Instance.GetPosListCount() <= 1)
        {
            SetButtonStatus(false);
        }
    }

	void OnDestroy()
	{
		vp_GlobalEvent<int>.Unregister(EventName.RUNSIDE, UpdateButtonStatus);
		vp_GlobalEvent.Unregister(EventName.UIRIGHTMOVE , UIRightMove);
	}

	public void setButtonStatus(bool isShow)
	{
		m_isShow = isShow;
        GetComponent<Button> ().enabled = m_isShow;
		if (isShow) {
			m_showColor = new Color (1f, 1f, 1f, 1f);
		} else {
			m_showColor = new Color (1f, 1f, 1f, 0.3f);
		}
		// While SetButtonStatus has the button hidden, the image stays fully transparent whatever
		// the dim state is.
		if (m_isShowButton)
		{
			GetComponent<Image>().color = m_showColor;
		}
		else
		{
			GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
		}
	}
	void UpdateButtonStatus(int type)
	{
		// Type 2 dims the button, and every other value restores it.
		if (type == 2) {
			setButtonStatus (false);
		} else {
			setButtonStatus (true);
		}
	}

	// Update is called once per frame
	void Update () {
				
	}

	public void OnPointerDown(PointerEventData eventData)
	{
        if (!gameObject.activeInHierarchy)
            return;
        if (m_isShow && m_isShowButton) {
				vp_GlobalEvent.Send(EventName.RIGHTMOVE);
			}
	}
	/// <summary>
	/// Reports guide step 24 as finished. It then disables both direction buttons and enables the
	/// crouch button.
	/// </summary>
	void UIRightMove()
	{
        //通知新手关闭右移教学
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 24);
        m_leftDirection.setButtonStatus(false);
		setButtonStatus (false);
		crouch.setCrouchStatus (true);
		crouch.changeCrossCircle ();
	}

	public void pressRightButton()
	{
	}

	public void SetButtonStatus(bool buttonStatus)
	{
		m_isShowButton = buttonStatus;
		Color _color;
		if(m_isShowButton)
			_color = m_showColor;
		else
			_color = new Color(1f, 1f, 1f, 0f);
		GetComponent<Button>().interactable = buttonStatus;
		GetComponent<Image> ().color = _color;
    }

}
