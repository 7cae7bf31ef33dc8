/*
 * Page indicator with eight dots, point_1 to point_8, cached in order in Awake. PointChange gives
 * the current sprite to the 0-based pointNum dot and the other sprite to the rest. It uses
 * overrideSprite, so each Image's base sprite stays unchanged. A number outside 0 to 7 highlights
 * no dot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡页码管理器
/// </summary>
public class LevelPointManager : MonoBehaviour
{
    public Sprite currentPointImage;
    public Sprite otherPointImage;
    private List<Image> m_pointVec;

    void Awake()
    {
        m_pointVec = new List<Image>();

        for(int i = 1; i <= 8; i++)
        {
            m_pointVec.Add(gameObject.transform.Find("point_" + i).gameObject.GetComponent<Image>());
        }
    }

    public void PointChange(int pointNum)
    {
        for(int i = 0; i < m_pointVec.Count; i++)
        {
            if (i != pointNum)
            {
                m_pointVec[i].overrideSprite = otherPointImage;
            }
            else
            {
                m_pointVec[i].overrideSprite = currentPointImage;
            }
        }
    }
    
}
