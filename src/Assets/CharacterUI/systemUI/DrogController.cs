/*
 * Passes drag and drop pointer events from this UI element to the UIPlayerController on the object
 * returned by the "GetUIPlayer" global event. That controller is looked up once in Start, and
 * clicks are received but do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DrogController : MonoBehaviour, IBeginDragHandler, IDragHandler, IDropHandler, IPointerClickHandler,IEndDragHandler
{
    private UIPlayerController m_UIPlayerController;
    void Awake()
    {

    }


    void OnDestroy()
    {
       
    }

    void Start()
    {
        GameObject TempGameObject = vp_GlobalEventReturn<GameObject>.Send("GetUIPlayer");
        // If no object comes back, m_UIPlayerController stays null and the drag handlers below
        // have nothing to forward to.
        if (TempGameObject != null)
        {
            m_UIPlayerController = TempGameObject.GetComponent<UIPlayerController>();
        }
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        m_UIPlayerController.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_UIPlayerController.OnDrag(eventData);
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        m_UIPlayerController.OnEndDrag(eventData);
    }
    public void OnDrop(PointerEventData eventData)
    {
        m_UIPlayerController.OnDrop(eventData);
    }
}
