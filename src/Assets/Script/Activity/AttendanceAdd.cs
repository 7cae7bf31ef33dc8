/*
 * Builds a horizontal strip of 40 cumulative-attendance reward tiles and a detail panel for the
 * selected tile, backed by the PlayerPrefs keys "attendanceDays" and "awardStatus_<id>". Start
 * resolves the surrounding UI by path, spawns the tiles, shows the day count and selects the first
 * unclaimed reward. Selecting a reward (RefreshAwardInfo) rebuilds the item list from
 * sign_in_total rows and chooses one of three claim-button states. GetAward grants the items,
 * stores the claim and redraws. The monthly check-in raises the day count through
 * SetAttendanceAddDay and then calls refreshAllAwardStatus.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AttendanceAdd : MonoBehaviour {
    public GameObject m_awardPrefab;
    Transform m_addInfoPanel;
    Text m_addDays;
    Transform m_checkText;
    /// <summary>
    /// Reward currently shown in the detail panel; GetAward and refreshAllAwardStatus act on it, so
    /// RefreshAwardInfo must have set it first. If all 40 rewards are already claimed at Start, it
    /// stays 0.
    /// </summary>
    int m_awardID;
    GameObject m_getAwardButton;
    GameObject m_getAwardFinish;
    GameObject m_getAwardUnFinish;
    void Start () {        
        // These lookups depend on a fixed hierarchy depth: checkText sits four levels up and the
        // rest under the grandparent. A renamed or moved node makes Find return null, and the
        // chained GetComponent or gameObject access then throws.
        m_checkText = transform.parent.parent.parent.parent.Find("checkText");
        m_addDays = transform.parent.parent.Find("addTitle/addText").GetComponent<Text>();
        m_addInfoPanel = transform.parent.parent.Find("addInfoPanel");
        m_getAwardButton = transform.parent.parent.Find("addGetAward/addGetAwardButton").gameObject;
        m_getAwardFinish = transform.parent.parent.Find("addGetAward/addGetAwardFinish").gameObject;
        m_getAwardUnFinish = transform.parent.parent.Find("addGetAward/addGetAwardUnFinish").gameObject;
        // The tiles must exist before RefreshDefaultAward, which finds them by name.
        CreateAllAward();
        RefreshAddDay();
        RefreshDefaultAward();
    }
    void CreateAllAward() {
        // Tiles are spaced 129 units apart, so zero-based tile i sits at x = 129*i. SetParent with
        // worldPositionStays false keeps that as the local position, and RefreshAwardScollPos
        // relies on the same spacing.
        for (int i = 0; i < 40; i++) {
            Vector3 position = new Vector3(129 * i, 0, 0);
            GameObject obj =  Instantiate(m_awardPrefab, position, Quaternion.identity) as GameObject;
            obj.transform.SetParent(this.transform, false);
            // Names are one-based. AttendanceAddAward parses the number after the last underscore
            // as its reward id, and every Find here uses the same pattern.
            obj.name = "addAward_"+(i+1);
        }
    }
    /// <summary>
    /// Redraws every tile's sprite, then picks the claim-button state for the selected reward, the
    /// same way RefreshAwardInfo does.
    /// </summary>
    public void refreshAllAwardStatus() {
        for (int i = 1; i <= 40; i++) {
            transform.Find("addAward_" + i).GetComponent<AttendanceAddAward>().refreshAwardStatus();
        }
        m_getAwardButton.SetActive(false);
        m_getAwardFinish.SetActive(false);
        m_getAwardUnFinish.SetActive(false);
        // A claimed reward always shows "finished". Otherwise the reward is unfinished while the
        // accumulated days are below its "day" value: 5 days against a 7-day reward shows
        // unfinished, and 7 or more shows the claim button.
        if (GetAwardStatus(m_awardID)) {
            m_getAwardFinish.SetActive(true);
        } else if (GetAttendanceAddDay() < sign_in_total.Instance().getIntById(m_awardID+"","day")) {
            m_getAwardUnFinish.SetActive(true);
        } else {
            m_getAwardButton.SetActive(true);
        }
    }
    void RefreshAddDay() {
        m_addDays.text = GetAttendanceAddDay()+"";
    }

    /// <summary>
    /// Selects the lowest-numbered unclaimed reward and scrolls to it. If every reward is claimed,
    /// nothing is selected.
    /// </summary>
    void RefreshDefaultAward() {
        for (int i = 1; i <= 40; i++) {
            if (!GetAwardStatus(i)) {
                RefreshAwardInfo(i);
                RefreshAwardScollPos(i);
                return;
            }
        }
    }
    /// <summary>
    /// Moves the strip left so the chosen tile lands at the strip origin; the first three tiles
    /// need no scroll. For awardNo 5 the x offset is 129*4 = 516. The offset is subtracted from the
    /// current position, so repeated calls add up.
    /// </summary>
    void RefreshAwardScollPos(int awardNo) {
        if(awardNo>3)
        {
            Vector3 position = new Vector3(129 * (awardNo - 1), 0, 0);
            transform.localPosition -= position;
        }
    }
    public void RefreshAwardInfo(int awardID) {
        // Removes the previous selection's items. Destroy takes effect at the end of the frame, so
        // reading childCount once and indexing with GetChild stays valid throughout the loop.
        int iCount = m_addInfoPanel.childCount;
        for (int i = 0; i < iCount; i++)
        {
            Transform tran = m_addInfoPanel.GetChild(i);
            Destroy(tran.gameObject);
        }
        m_awardID = awardID;
        // Only the selected tile is scaled up; all others return to normal scale.
        for (int i = 1; i <= 40; i++) {
            if (i != awardID) {
                transform.Find("addAward_" + i).GetComponent<AttendanceAddAward>().setAwardNormal();
            }
        }
        transform.Find("addAward_" + awardID).GetComponent<AttendanceAddAward>().setAwardPress();
        // Without a suffix, "items_nub" is the number of items in this reward. The per-item
        // columns are suffixed 1..n.
        int iAddItemCount = sign_in_total.Instance().getIntById(awardID+"", "items_nub");
        for (int i = 1; i <= iAddItemCount; i++) {
            Transform addItem = GetAddItem(i);
            Image mainImg = addItem.GetComponent<Image>();
            int itemID = sign_in_total.Instance().getIntById(awardID+"", "items_ID"+i);
            int nItemType = sign_in_total.Instance().getIntById(awardID+"", "items_type" + i);
            Image itemImg = addItem.Find("itemImage").GetComponent<Image>();
            Vector2 v2 = new Vector2(100, 100);
            // Weapons use a wide 320x140 board with a 300x120 icon and hide the count label. Every
            // other type uses a 100x100 board and icon and shows the quantity.
            switch ((GameDefine.EN_ObjectType)nItemType) {
                case GameDefine.EN_ObjectType.ObjectWeapen:
                    {
                        v2 = new Vector2(320, 140);
                        mainImg.sprite = IconManager.Instance.GetSpriteByImgName("bg_weapon_borad_at");
                        mainImg.rectTransform.sizeDelta = v2;
                        v2 = new Vector2(300, 120);
                        itemImg.sprite = IconManager.Instance.GetSpriteByImgName(wpnConfig.Instance().getById(itemID+"", "wpn_config"));
                        itemImg.rectTransform.sizeDelta = v2;
                        addItem.Find("underboard/itemName").GetComponent<Text>().text = sign_in_total.Instance().getById(awardID + "", "items_name" + i);
                        addItem.Find("countUnderBoard/Text").gameObject.SetActive(false);
                    } break;
                default:
                    {
                        v2 = new Vector2(100, 100);
                        mainImg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId((GameDefine.EN_ObjectType)nItemType, itemID);
                        mainImg.rectTransform.sizeDelta = v2;
                        itemImg.sprite = IconManager.Instance.GetSpriteOfItemByItemId(itemID);
                        itemImg.rectTransform.sizeDelta = v2;
                        addItem.Find("underboard/itemName").GetComponent<Text>().text = sign_in_total.Instance().getById(awardID + "", "items_name" + i);
                        addItem.Find("countUnderBoard/Text").GetComponent<Text>().text = sign_in_total.Instance().getById(awardID + "", "items_nub" + i);
                    } break;
            }
        }
        // The same three-state choice as refreshAllAwardStatus, applied to the newly selected
        // reward.
        m_getAwardButton.SetActive(false);
        m_getAwardFinish.SetActive(false);
        m_getAwardUnFinish.SetActive(false);
        if (GetAwardStatus(awardID)) {
            m_getAwardFinish.SetActive(true);
        } else if (GetAttendanceAddDay() < sign_in_total.Instance().getIntById(awardID+"","day")) {
            m_getAwardUnFinish.SetActive(true);
        } else {
            m_getAwardButton.SetActive(true);
        }
    }

    Transform GetAddItem(int i)
    {
        // Each call loads and instantiates a new item prefab under the info panel. It returns the
        // prefab's first child, which holds the Image and the named sub-nodes the caller fills;
        // the argument i is not read.
        GameObject obj = Instantiate(Resources.Load("items/attendace/add_item")) as GameObject;
        obj.transform.SetParent(m_addInfoPanel);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        Transform trans = obj.transform.GetChild(0);
        return trans;
    }

    /// <summary>
    /// Completion callback of the rise tween. It hides the text and moves it back down 120 so the
    /// next rise starts from the same spot.
    /// </summary>
    void HideCheckText() {
        m_checkText.gameObject.SetActive(false);
        m_checkText.localPosition = new Vector3(m_checkText.localPosition.x, m_checkText.localPosition.y - 120, m_checkText.localPosition.z);
    }
    /// <summary>
    /// Precondition: m_awardID names a claimable reward; this method checks neither the claim flag
    /// nor the day count. It starts the confirmation text, grants each item through
    /// AddObjectManager, and stores the claim before RefreshAwardInfo so the panel redraws as
    /// finished.
    /// </summary>
    public void GetAward() {
        m_checkText.gameObject.SetActive(true);
        m_checkText.DOLocalMoveY(m_checkText.localPosition.y + 120, 1.5f).OnComplete(HideCheckText);
        int iAddItemCount = sign_in_total.Instance().getIntById(m_awardID + "", "items_nub");
        for (int i = 1; i <= iAddItemCount; i++) {
            GameDefine.ObjectInfo info;
            info.objectId = sign_in_total.Instance().getIntById(m_awardID + "", "items_ID" + i);
            info.objectType = (GameDefine.EN_ObjectType)sign_in_total.Instance().getIntById(m_awardID + "", "items_type" + i);
            info.objectNum = sign_in_total.Instance().getIntById(m_awardID + "", "items_nub" + i);
            AddObjectManager.Instance.AddObjectByObjectInfo(info);
        }
        SetAwardStatus(m_awardID);
        RefreshAwardInfo(m_awardID);
        int awardDay = sign_in_total.Instance().getIntById(m_awardID+"","day");
        // Sets the claimed sprite directly; the tile's scale and selection state are left
        // unchanged.
        transform.Find("addAward_" + m_awardID).GetComponent<AttendanceAddAward>().setAwardFinish();
        
    }
    /// <summary>
    /// PlayerPrefs returns 0 for a missing key, so a new player starts at zero days.
    /// </summary>
    public int GetAttendanceAddDay() {
        return PlayerPrefs.GetInt("attendanceDays");
    }
    /// <summary>
    /// Raised by one on each monthly check-in. Unlike "attendanceMonthDays", nothing in these
    /// classes resets it, so it keeps growing across months.
    /// </summary>
    public void SetAttendanceAddDay() {
        int addDay = PlayerPrefs.GetInt("attendanceDays")+1;
        PlayerPrefs.SetInt("attendanceDays", addDay);
        RefreshAddDay();
    }
    void SetAwardStatus(int awardID) {
        PlayerPrefs.SetInt("awardStatus"+"_"+awardID, 1);
    }
    /// <summary>
    /// Any nonzero stored value counts as claimed; a missing key reads as 0, which means unclaimed.
    /// </summary>
    public bool GetAwardStatus(int awardID) {
        if (PlayerPrefs.GetInt("awardStatus" + "_" + awardID) == 0)
        {
            return false;
        }
        return true;
    }

}
