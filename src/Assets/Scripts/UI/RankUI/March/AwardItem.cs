/*
 * Shows one reward as a board sprite, item icon and count text. Child references are found in
 * Awake, so UpdateUI must run after it.
 */
using UnityEngine;
using UnityEngine.UI;
public class AwardItem : MonoBehaviour
{
    private Image m_iconImage;
    private Image m_boardImage;
    private Text m_numtext;
    private Transform m_trans;
    private Text m_name;
    void Awake()
    {
        m_trans = transform;
        m_boardImage = m_trans.Find("board").GetComponent<Image>();
        m_iconImage = m_trans.Find("iconImage").GetComponent<Image>();
        m_numtext = m_trans.Find("numText").GetComponent<Text>();
    }
    public void UpdateUI(GameDefine.ObjectInfo info)
    {
        // Each update switches the board and count on; the icon object's active state is not
        // touched here.
        m_boardImage.gameObject.SetActive(true);
        m_numtext.gameObject.SetActive(true);
        m_boardImage.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(info.objectType, info.objectId);
        m_iconImage.sprite =  IconManager.Instance.GetSpriteOfItemByItemId(info.objectId);
        // Uses a capital X, so objectNum 5 shows as "X5".
        m_numtext.text = string.Format("X{0}", info.objectNum);
    }
}
