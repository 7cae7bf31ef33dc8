/*
 * Tints the crouch crosshair, the four fire crosshair arms and the grenade progress image with a
 * single color through crossHair, using references found under this object in Start. It also
 * deactivates itself when GAMESUCESS arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrosshairColorChange : MonoBehaviour
{

    private Image m_crouchSprite;
    private Image m_fireLeftSprite;
    private Image m_fireRightSprite;
    private Image m_fireUpSprite;
    private Image m_fireDownSprite;
    private Image m_grenadeCrossHair;
    // Use this for initialization
    void Start()
    {
        //crouchCrossHair
        m_crouchSprite = transform.Find("CrouchCrosshair/crossHairImage").GetComponent<Image>();
		m_grenadeCrossHair = transform.Find("CrouchCrosshair/grenadesProgress").GetComponent<Image>();

        //fireCrossHair
        Transform fireTransform = transform.Find("FireCrosshair/CrosshairImage");
        m_fireLeftSprite = fireTransform.Find("crossFireLeft").GetComponent<Image>();
        m_fireRightSprite = fireTransform.Find("crossFireRight").GetComponent<Image>();
        m_fireUpSprite = fireTransform.Find("crossFireUp").GetComponent<Image>();
        m_fireDownSprite = fireTransform.Find("crossFireDown").GetComponent<Image>();
    }

    /// <summary>
    /// The sniper crosshair is not tinted. A call before Start has run hits null fields and throws.
    /// </summary>
    public void crossHair(Color color)
    {
        m_crouchSprite.color = color;


        m_fireLeftSprite.color = color;
        m_fireRightSprite.color = color;
        m_fireUpSprite.color = color;
        m_fireDownSprite.color = color;

        m_grenadeCrossHair.color = color;
    }
    private void Awake()
    {
        // Registered in Awake so the handler is in place even before Start runs, and removed in
        // OnDestroy.
        vp_GlobalEvent.Register(EventName.GAMESUCESS, EventGameSucess);
    }
    private void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.GAMESUCESS, EventGameSucess);
    }
    private void EventGameSucess()
    {
        this.gameObject.SetActive(false);
    }
}
