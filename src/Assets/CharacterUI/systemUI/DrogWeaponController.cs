/*
 * Passes begin, drag and end-drag pointer events to the UIWeaponController found through the
 * "GetUIWeapon" global event in Start. When this object is enabled again later, it also resets
 * that controller's rotation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DrogWeaponController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private UIWeaponController m_UIWeaponController;

    void Awake()
    {

    }


    void OnDestroy()
    {
        
    }

    void Start ()
    {
        GameObject TempGameObject = vp_GlobalEventReturn<GameObject>.Send("GetUIWeapon");
        if (TempGameObject != null)
        {
            m_UIWeaponController = TempGameObject.GetComponent<UIWeaponController>();
        }
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        m_UIWeaponController.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_UIWeaponController.OnDrag(eventData);
    }
 
    public void OnEndDrag(PointerEventData eventData)
    {
        m_UIWeaponController.OnEndDrag(eventData);
    }

    void OnEnable()
    {
        if (m_UIWeaponController != null)
        {
            // Euler angles are absolute, so each re-enable restores the same orientation however
            // the drags turned it. On the first enable Start has not run yet, so the field is
            // still null and nothing is reset.
            m_UIWeaponController.transform.eulerAngles = new Vector3(270, 96, 0);
        }
    }
}
