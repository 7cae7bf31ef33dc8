/*
 * Fills one day cell of the monthly check-in grid with the icon, board and quantity passed in by
 * AttendanceMonth, and toggles its completion overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttendanceItem : MonoBehaviour {
    
    int m_itemNo;

    public void CreateItemStatus(int itemID,int itemType,int itemCount,int isVipLevel) {
        GetComponent<Image>().sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId((GameDefine.EN_ObjectType)itemType, itemID);
        transform.Find("itemImage").GetComponent<Image>().sprite = IconManager.Instance.GetSpriteOfItemByItemId(itemID);
        // The day number comes from the name suffix; for example, "attItem_12" gives 12.
        string itemName = this.transform.name.Substring(transform.name.LastIndexOf("_") + 1);
        m_itemNo = int.Parse(itemName);
        transform.Find("underBoard/Text").GetComponent<Text>().text = itemCount.ToString();
        transform.Find("vipDouble").gameObject.SetActive(false);
        // Days after the month's check-in count hide the finish overlay. Days up to that count
        // keep the overlay's state from the prefab.
        int monthDays = PlayerPrefs.GetInt("attendanceMonthDays");
        if (m_itemNo > monthDays) {
            transform.Find("finishPanel").gameObject.SetActive(false);
        }
    }
    public void finishStatus() {
        transform.Find("finishPanel").gameObject.SetActive(true);
    }
}
