/*
 * Runs the crouch button. A click on the shown button sends GUIDE_START with 42, and it sends
 * CROUCH true only while m_isCrouch is false. UICROUCH sets the crouched state and swaps the
 * current weapon's crosshair for the crouch crosshair; RESURGENCE sets the crouched state again.
 * ChangeWeapon reads getCrouchStatus to decide whether a switch may change crosshairs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CrouchButtonPress : MonoBehaviour,IPointerClickHandler
{
    bool m_isCrouch = false;
    Transform m_crouchCrossHair;
    Transform m_fireCrossHair;
    Transform m_snipeCrossHair;
    Transform m_addBulletEffect;
    private Color m_showColor;

    ChangeWeapon m_weaponManager;
    private bool m_isShowButton = true;
    // Use this for initialization

    private void Awake()
    {
        vp_GlobalEvent.Register(EventName.RESURGENCE, EventResurgence);
        vp_GlobalEvent.Register( EventName.UICROUCH, UICrouch );
    }
    private void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.RESURGENCE, EventResurgence);
        vp_GlobalEvent.Unregister( EventName.UICROUCH, UICrouch );
    }

    void Start()
    {
        // Starts crouched. Since clicks send CROUCH only while m_isCrouch is false, and this class
        // only ever passes true to setCrouchStatus, a false value must come from outside.
        m_isCrouch = true;
        setCrouchStatus(m_isCrouch);

        Transform pTransform = GameObject.Find("joyStickControl").transform;
        m_addBulletEffect = pTransform.Find("addBulletEffect/addBulletEffectImage");
        m_crouchCrossHair = pTransform.Find("Crosshair/CrouchCrosshair/crossHairImage");
        m_fireCrossHair = pTransform.Find("Crosshair/FireCrosshair/CrosshairImage");
        m_snipeCrossHair = pTransform.Find("Crosshair/snipeCrossHair/snipeCrossHairImage");
        m_weaponManager = pTransform.Find("wp_change").GetComponent<ChangeWeapon>();

        // A locked CrouchRot feature hides the button and makes it non-interactable.
        if (LevelLockManager.Instance().GetInterfaceIsLock((int)LevelLockManager.FatureType.CrouchRot))
        {
            SetButtonStatus(false);
        }
        else
        {
            SetButtonStatus(true);
        }

    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (m_isShowButton)
        {
            playerCrouch();
        }
    }

    public void setCrouchStatus(bool isCrouch)
    {
        m_isCrouch = isCrouch;
        // While crouched, the Button component is enabled and drawn at 30% alpha; standing draws
        // it fully opaque. When the button is hidden, alpha stays 0, but the chosen color is kept
        // in m_showColor for SetButtonStatus.
        GetComponent<Button>().enabled = m_isCrouch;
        if (m_isCrouch)
        {
            m_showColor = new Color(1f, 1f, 1f, 0.3f);
        }
        else
        {
            m_showColor = new Color(1f, 1f, 1f, 1f);
        }
        if (m_isShowButton)
        {
            this.gameObject.GetComponent<Image>().color = m_showColor;
        }
        else
        {
            this.gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        }
    }

    private void EventResurgence()
    {
        setCrouchStatus(true);
    }

    public bool getCrouchStatus()
    {
        return m_isCrouch;
    }


    
    /// <summary>
    /// 主角蹲伏
    /// </summary>
    public void playerCrouch()
    {
     
        vp_GlobalEvent<int>.Send( "GUIDE_START",42 );

        if ( !m_isCrouch)
        {
            vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
        }
       
    }
    private void UICrouch()
    {
        vp_GlobalEvent<int>.Send( "GUIDE_FINISH",8 );
        
        setCrouchStatus( true );
        changeCrossCircle();
    }
    public void changeCrossCircle()
    {
        // The crouch crosshair is shown only while the add-bullet effect image is inactive.
        if (!m_addBulletEffect.gameObject.activeSelf)
        {
            m_crouchCrossHair.gameObject.SetActive(true);
        }
        
        // Hides the crosshair of the current weapon type. The snipe also sends OPENSNIPEGLASS
        // false.
        switch (m_weaponManager.GetCurWeaponType())
        {
            case ChangeWeapon.EN_WeaponTakeType.e_Carbine:
                m_fireCrossHair.gameObject.SetActive(false);
                break;
            case ChangeWeapon.EN_WeaponTakeType.e_Snipe:
                m_snipeCrossHair.gameObject.SetActive(false);
                vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
                break;
            case ChangeWeapon.EN_WeaponTakeType.e_Autocannons:
                m_fireCrossHair.gameObject.SetActive(false);
                break;
        }

        

    }

    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Color showColor;
        if (m_isShowButton)
        {
            // Restores the color chosen by the last setCrouchStatus. Start calls setCrouchStatus
            // before this, so m_showColor is already set.
            showColor = m_showColor;
        }
        else
        {
            showColor = new Color(1, 1, 1, 0);
        }
        this.gameObject.GetComponent<Button>().interactable = buttonStatus;
        GetComponent<Image>().color = showColor;
    }

}
