/*
 * Shows a weapon model in the UI that spins by itself and can be spun by a horizontal drag. It is
 * scaled according to the selected weapon index. The auto-spin stops while a drag is under way and
 * resumes when the drag ends. While enabled, it answers "GetUIWeapon" with its object and rescales
 * itself on WEAPONUIREFRESH.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIWeaponController : MonoBehaviour {

    private Vector2 m_lastpoint;
    private Vector3 m_rotation;
    private GameObject m_gameobject;
    /// <summary>
    /// Gates the spin in Update; the drag callbacks clear it and OnEndDrag sets it again.
    /// </summary>
    private bool m_isAutoRotate = true;

    void Awake()
    {
        m_rotation = Vector3.zero;
        m_gameobject = this.gameObject;
        // Moves only x to -12 and keeps the current y and z.
        transform.localPosition = new Vector3(-12, transform.localPosition.y, transform.localPosition.z);
        SetUiWeaponScale();
    }

    void Update()
    {
        if (m_isAutoRotate)
        {
            // The turn amount is scaled by Time.deltaTime, so the spin speed does not depend on
            // the frame rate.
            transform.RotateAroundLocal(Vector3.up * 90, 1 * Time.deltaTime);
        }
    }

    void OnEnable()
    {
        vp_GlobalEventReturn<GameObject>.Register("GetUIWeapon", GetUIWeapon);
        vp_GlobalEvent.Register(EventName.WEAPONUIREFRESH, SetUiWeaponScale);
    }

    void OnDisable()
    {
        vp_GlobalEventReturn<GameObject>.Unregister("GetUIWeapon", GetUIWeapon);
        vp_GlobalEvent.Unregister(EventName.WEAPONUIREFRESH, SetUiWeaponScale);
    }

    //拖动开始时触发事件
    public void OnBeginDrag(PointerEventData eventData)
    {
        //鼠标点击时的位置信息
        m_lastpoint = eventData.position;
        m_isAutoRotate = false;
    }
    //拖动时触发事件
    public void OnDrag(PointerEventData eventData)
    {
        m_isAutoRotate = false;
        //获得鼠标移动的距离   horizontal的用法：水平方向的位移量的偏移量
        m_rotation.z = m_lastpoint.x - eventData.position.x;
        //旋转的方法  本对象的转向 以面向本地z时的向上方向作为它的旋转参考
        transform.Rotate(m_rotation);
        //重复使用防止由于手指拖动不灵敏，导致拖动过头，计算没有提前量
        m_lastpoint.x = eventData.position.x;
    }
    //拖动结束时触发事件
    public void OnEndDrag(PointerEventData eventData)
    {
        m_isAutoRotate = true;
    }

    //暴露武器对象
    GameObject GetUIWeapon()
    {
        return m_gameobject;
    }
    public void SetUiWeaponScale()
    {
        // Chooses a uniform scale by the index held in WeaponDataManager. Indices 9 to 16, and any
        // others not listed, fall to default and keep the current scale.
        switch (WeaponDataManager.instance.m_currentDataIndex)
        {
            case 0://锁链
                transform.localScale = new Vector3(9f, 9f, 9f);
                break;
            case 1://霜之哀伤
                transform.localScale = new Vector3(8f, 8f, 8f);
                break;
            case 2://星火
                transform.localScale = new Vector3(8f, 8f, 8f);
                break;
            case 3://铳主00			                
                transform.localScale = new Vector3(9f, 9f, 9f);
                break;
            case 4://yisuk            
                transform.localScale = new Vector3(8f, 8f, 8f);
                break;
            case 5://天蝎          
                transform.localScale = new Vector3(6f, 6f, 6f);
                break;
            case 6://仙人掌
                transform.localScale = new Vector3(7f, 7f, 7f);
                break;
            case 7://雷神          
                transform.localScale = new Vector3(7f, 7f, 7f);
                break;
            case 8://双子
                transform.localScale = new Vector3(7f, 7f, 7f);
                break;
            case 17://月牙
                transform.localScale = new Vector3(9f, 9f, 9f);
                break;
            default:
                break;
        }
    }

}
