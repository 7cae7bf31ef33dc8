/*
 * Base class for UI buttons that switch between enabled, disabled and invisible looks by tinting
 * the Image on the same object; subclasses override the click and state methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BaseButton : MonoBehaviour,IPointerClickHandler
{
    //Button可用状态颜色
    public Color m_ColorEnable = Color.white;
    //按钮能否点击状态下可见颜色
    public Color m_ColorVisiable = Color.white;
    //按钮不可用颜色
    public Color m_ColorDisable;
    //按钮不可见颜色
    public Color m_ColorDisVisiable;

    public void Awake()
    {
        // Awake overwrites the disabled and invisible colors, so inspector values for those two
        // fields are replaced at runtime, while m_ColorEnable keeps its serialized value.
        m_ColorDisable = new Color(1f, 1f, 1f, 0.3f);
        m_ColorDisVisiable = new Color(1f, 1f, 1f, 0f);
    }

    /// <summary>
    /// 点击按钮时执行
    /// </summary>
    /// <param name="eventData"></param>
    public virtual void OnPointerClick(PointerEventData eventData)
    {
    }

    /// <summary>
    /// 设置按钮状态
    /// </summary>
    /// <param name="_isEnabled">按钮状态 true：可用 false： 不可用</param>
    public virtual void SetIsEnable(bool _isEnabled)
    {
        GetComponent<Button>().interactable = _isEnabled;
        if (_isEnabled)
        {
            GetComponent<Image>().color = m_ColorEnable;
        }
        else
        {
            GetComponent<Image>().color = m_ColorDisable;
        }
    }

    /// <summary>
    /// 设置按钮可见性
    /// </summary>
    /// <param name="_IsVisiable">按钮可见性 true：可见性 false： 不可见性</param>
    public virtual void SetIsVisiable(bool _IsVisiable)
    {
        // Showing goes through SetIsEnable(true), which also makes the button interactable. Hiding
        // only applies the fully transparent tint and leaves interactable as it was.
        if (_IsVisiable)
        {
            SetIsEnable(_IsVisiable);
        }
        else
        {
            GetComponent<Image>().color = m_ColorDisVisiable;
        }
    }
}
