/*
 * Drives the left and right arrow buttons that step through the weapons of the current type. Each
 * instance picks its direction from its GameObject name, ButtonWpLeft or ButtonWpRight. A click
 * moves the selected slot through WeaponDataManager, then broadcasts events so both arrows
 * recolour and the weapon panel refreshes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WeaponChange : MonoBehaviour
{
    protected AudioSource m_Audio;
    Image m_arrowImage;     //切换的图片
    Button m_changButton;   //切换的按钮

    Color m_activeColor;    //可用的颜色
    Color m_disableColor;   //不可用颜色
    void Awake()
    {
        m_Audio = GetComponent<AudioSource>();
        m_arrowImage = GetComponent<Image>();
        m_changButton = GetComponent<Button>();
        // Only the alpha differs between the active and the dimmed colour.
        m_activeColor = new Color(255, 255, 255, 1);
        m_disableColor = new Color(255, 255, 255, 0.2745098f);
    }

    void OnEnable()
    {
        CheckLeftOrRight();

        m_changButton.onClick.AddListener(OnPointerClick);

        vp_GlobalEvent.Register(EventName.WEAPONLEFTRIGHT, this.CheckLeftOrRight);
    }
    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONLEFTRIGHT, this.CheckLeftOrRight);
        m_changButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// 判断是否为左右切换的图标
    /// </summary>
    void CheckLeftOrRight()
    {
        int index = WeaponDataManager.instance.m_currentUiWeapon;
        m_arrowImage.color = m_activeColor;
        if (index == 0 && gameObject.name.Equals("ButtonWpLeft"))
        {
            m_arrowImage.color = m_disableColor;
            return;
        }
        if (index == WeaponDataManager.WEAPONNUM - 1 && gameObject.name.Equals("ButtonWpRight"))
        {
            m_arrowImage.color = m_disableColor;
            return;
        }

    }
    /// <summary>
    /// 鼠标按下事件触发切换武器函数
    /// </summary>
    public void OnPointerClick()
    {
        if (gameObject.name.Equals("ButtonWpLeft"))         //切换到前一把武器
        {
            WeaponDataManager.instance.weponChange(-1);
        }
        else if (gameObject.name.Equals("ButtonWpRight"))   //切换到后一把武器
        {
            WeaponDataManager.instance.weponChange(1);
        }
        //通知刷新切换按钮，种类按钮，以及整个右边UI界面
        vp_GlobalEvent.Send(EventName.WEAPONLEFTRIGHT);
        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
        // Plays whatever clip the source holds, then PlayEffectByID is called on the same source.
        if (m_Audio != null)
        {
            m_Audio.loop = false;
            m_Audio.Play();
        }
        AudioMusicManager.PlayEffectByID("UI_button", m_Audio, 0, false);
    }
}
