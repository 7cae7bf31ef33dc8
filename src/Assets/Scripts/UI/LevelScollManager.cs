/*
 * Turns a swipe on the level map into a page change. Pointer down stores the allMap position and
 * resets the direction buttons. Pointer up measures how far the map moved horizontally and passes
 * the stored start position to DirectionButtonEvent, which moves a page or snaps back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 关卡翻页
/// </summary>
public class LevelScollManager : MonoBehaviour,IPointerUpHandler,IPointerDownHandler,IBeginDragHandler,IEndDragHandler
{
    private Transform m_allMap;
    private DirectionButtonEvent m_directButton;
    private Vector3 m_pressPos;
    void Start()
    {
        m_allMap = GameObject.Find("allMap").transform;
        m_directButton = GameObject.Find("directionButton").GetComponent<DirectionButtonEvent>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
         m_pressPos = m_allMap.localPosition;
         m_directButton.setButtonStatusFalse();
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // A move of more than 40 units to the left (e.g. -55) calls rightMove, more than 40 to the
        // right calls leftMove, and anything within 40 returns the map to its start position.
        float changeRange = m_allMap.localPosition.x - m_pressPos.x;
        if(changeRange < -40)
        {
            m_directButton.rightMove(m_pressPos);
        }
        else if(changeRange > 40)
        {
            m_directButton.leftMove(m_pressPos);
        }else
        {
            m_directButton.resumeOriginalPos(m_pressPos);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        
    }

    public void OnEndDrag(PointerEventData eventData)
    {
       
    }
}
