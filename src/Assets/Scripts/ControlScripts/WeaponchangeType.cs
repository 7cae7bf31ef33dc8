/*
 * Handles the weapon type tabs ImageWep0 to ImageWep4. Pressing a tab sets the type and the
 * all-weapons flag on WeaponDataManager, then broadcasts refresh events. ImageWep4 instead fades a
 * "not open" image in and out. Each tab shows a red marker from IsWeaponTypeUp, refreshed on
 * PLAYERDATACHANGE. When WEAPONTYPECHANGE fires and m_typeId matches the current type, the tab
 * moves a shared highlight onto itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WeaponchangeType : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler
{
    bool m_showNoOpen = false;      //是否显示未开放按钮
    /// <summary>
    /// Assigned only for ImageWep2 to ImageWep4; ImageWep4's fade in Update is the only code that
    /// reads it later.
    /// </summary>
    Image m_noOpenGun;              //未开放枪械按钮
    float m_imageAlpha = 1;         //图片透明度

    /// <summary>
    /// Static, so all tabs share one highlight. Only ImageWep1's Awake assigns it, and isOnLight
    /// does nothing while it is null.
    /// </summary>
    static GameObject m_imageLight;         //当前所属枪械类型
    /// <summary>
    /// Compared with m_currentWeaponType in isOnLight and passed to IsWeaponTypeUp; it is set per
    /// tab from outside this code.
    /// </summary>
    public int m_typeId;                  //对应种类ID
    GameObject m_redState;
    protected AudioSource m_Audio;

    void Awake()
    {
        m_Audio = gameObject.transform.gameObject.GetComponent<AudioSource>();
        if (gameObject.name.Equals("ImageWep1"))
        {
            m_imageLight = GameObject.Find("ImageWep11");
        }
        else if (gameObject.name.Equals("ImageWep2"))
        {
            m_noOpenGun = GameObject.Find("ImageSniperGun").GetComponent<Image>();//获取未开放枪械的Image组件
            m_noOpenGun.enabled = false;    //隐藏未开放枪械的Image
        }
        else if (gameObject.name.Equals("ImageWep3"))
        {
            m_noOpenGun = GameObject.Find("ImageSanDangGun").GetComponent<Image>();//获取未开放枪械的Image组件
            m_noOpenGun.enabled = false;    //隐藏未开放枪械的Image
        }
        else if (gameObject.name.Equals("ImageWep4"))
        {
            m_noOpenGun = GameObject.Find("ImageMachineGun").GetComponent<Image>();//获取未开放枪械的Image组件
            m_noOpenGun.enabled = false;    //隐藏未开放枪械的Image
        }
        m_redState = transform.Find("UpIdentify").gameObject;
        // Registered in Awake and removed in OnDestroy rather than in OnEnable and OnDisable, so a
        // disabled tab still follows type changes.
        vp_GlobalEvent.Register(EventName.WEAPONTYPECHANGE, this.isOnLight);
    }

    void Start()
    {
        
    }

    void OnEnable()
    {
        m_Audio.clip = null;
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, this.OnChange);
        OnChange();
    }

    void OnDisable()
    {
        m_Audio.clip = null;
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, this.OnChange);
    }

    void OnChange()
    {
        // The last type index never shows the red marker.
        if (m_typeId != WeaponDataManager.WEAPON_TYPE_NUM - 1)
        {
            if (WeaponDataManager.instance.IsWeaponTypeUp(m_typeId)) m_redState.SetActive(true);
            else m_redState.SetActive(false);
        }
        else
        {
            m_redState.SetActive(false);
        }
    }

    /// <summary>
    /// The alpha drops by 0.01 per frame, so a fade from 1 takes about 100 frames. Once it reaches
    /// 0, the fade stops and the image is disabled.
    /// </summary>
    void Update()
    {
        if (m_showNoOpen)
        {
            m_imageAlpha -= 0.01f;
            m_noOpenGun.color = new Color(255, 255, 255, m_imageAlpha);
            if (m_imageAlpha <= 0)
            {
                m_showNoOpen = false;
                m_imageAlpha = 255;
                m_noOpenGun.enabled = false;
            }
        }
    }

    /// <summary>
    /// 鼠标按下事件触发切换武器函数
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // ImageWep0 and ImageWep1 both select type 0 and differ only in m_showAllWeapon.
        if (gameObject.name.Equals("ImageWep0"))                        //切换到全部枪械
        {
            WeaponDataManager.instance.m_showAllWeapon = true;
            WeaponDataManager.instance.weponChangeType(0);
        }
        else if (gameObject.name.Equals("ImageWep1"))                   //切换到手枪系列枪械 
        {
            WeaponDataManager.instance.m_showAllWeapon = false;
            WeaponDataManager.instance.weponChangeType(0);
        }
        else if (gameObject.name.Equals("ImageWep2"))                   //切换到狙击枪
        {
            WeaponDataManager.instance.m_showAllWeapon = false;
            WeaponDataManager.instance.weponChangeType(1);
        }
        else if (gameObject.name.Equals("ImageWep3"))                  //切换到三头犬系列
        {
            WeaponDataManager.instance.m_showAllWeapon = false;
            WeaponDataManager.instance.weponChangeType(2);
        }
        else if (gameObject.name.Equals("ImageWep4"))                   //切换到机枪
        {
            // Changes no type. Setting the alpha back to 1 lets a repeated press restart the fade
            // from full opacity.
            m_showNoOpen = true;        //显示未开放
            m_imageAlpha = 1;
            m_noOpenGun.enabled = true;
            m_noOpenGun.color = new Color(255, 255, 255, 1);
        }
        if (m_Audio != null)
        {
            m_Audio.loop = false;
            m_Audio.Play();
        }
        AudioMusicManager.PlayEffectByID("UI_button", m_Audio, 0, false);
        //通知刷新右边UI信息
        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
        //通知刷新切换按钮显示
        vp_GlobalEvent.Send(EventName.WEAPONLEFTRIGHT);
    }
    /// <summary>
    /// Copies the local position, so the highlight lands on this tab only when both share the same
    /// parent space.
    /// </summary>
    public void isOnLight()
    {
        if (WeaponDataManager.instance.m_currentWeaponType == m_typeId && m_imageLight != null)
        {
            m_imageLight.transform.localPosition = this.gameObject.transform.localPosition;
        }
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONTYPECHANGE, this.isOnLight);
    }
}
