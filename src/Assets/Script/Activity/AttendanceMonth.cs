/*
 * Runs the monthly check-in grid. When the net-time result reports success, it reads the date,
 * clears the monthly counter if the stored last month differs, builds one cell per day from a
 * table chosen by month length, and disables the button if today is already claimed. Pressing the
 * button grants the next day's item and raises both the monthly and cumulative counters. It then
 * stores today's date, which AttendanceManager compares against, and refreshes the reward strip.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class AttendanceMonth : MonoBehaviour {
    public GameObject m_itemPrefab;
    Text m_monthDays;
    Text m_monthNum;
    AttendanceAdd m_attAddScript;
    Button m_attButton;
    Button m_attButtonText;
    Transform m_checkText;
    int m_year;
    int m_month;
    int m_day;
    Transform m_scroll;

    void OnEnable()
    {
        vp_GlobalEvent<bool>.Register(EventName.GETNETTIMERESULT, this.GetNetTime);
        // Calling the handler directly fills the grid from the local clock without waiting for the
        // event.
        GetNetTime(true);
    }

    void OnDisable()
    {
        vp_GlobalEvent<bool>.Unregister(EventName.GETNETTIMERESULT, this.GetNetTime);
    }

    void Awake () {
        m_checkText = transform.parent.parent.parent.Find("checkText");
        m_monthDays = transform.parent.Find("monthTitle/monthText").GetComponent<Text>();
        m_monthNum = transform.parent.Find("monthTitle/monnthNumText").GetComponent<Text>();
        // Reference to the cumulative panel, so a check-in can raise its day count and redraw its
        // tiles.
        m_attAddScript = transform.parent.parent.Find("rightBoard/scollAdd/allAddAward").GetComponent<AttendanceAdd>();
        m_attButton = transform.parent.Find("monthBtm/Button").GetComponent<Button>();
        m_attButton.onClick.AddListener(AttHand);
        m_attButtonText = transform.parent.Find("monthBtm/Button/Text").GetComponent<Button>();
        // The label also carries a Button wired to the same handler, so a press on either one
        // checks in.
        m_attButtonText.onClick.AddListener(AttHand);
    }
    void OnDestroy()
    {
        m_attButton.onClick.RemoveAllListeners();
        m_attButtonText.onClick.RemoveAllListeners();
    }
    void Start()
    {
        // Requests a network time check; the result arrives as GETNETTIMERESULT and is handled by
        // GetNetTime.
        vp_GlobalEvent<bool>.Send(EventName.GETNETTIME, true);
    }

    void AttHand(){
        ShowMonthAttendanceEffect();
    }

    void GetNetTime(bool isSucess)
    {
        if (isSucess) {
            // Even on success the date comes from the local clock; the event only decides whether
            // the grid is shown.
            m_year = DateTime.Now.Year;
            m_month = DateTime.Now.Month;
            m_day = DateTime.Now.Day;
            m_monthNum.text = m_month + "";
            RefreshMonthStatus();
            ShowMonthAttendanceItem();
        }
        else
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NetError,true);
        }

    }

    void RefreshMonthStatus(){
        // In a new month the counter is reset to 0 before it is displayed or used to pick cells.
        if (m_month != GetLastMonth()) {
            AttendanceMonthDayClear();
        }
        RefreshMonthDays();
        RefreshAttButton();
    }
    void RefreshAttButton(){
        // This only ever disables the buttons; otherwise they keep their initial interactable
        // state.
        if (!GetIsDifferentDay()) {
            m_attButton.interactable = false;
            m_attButtonText.interactable = false;
        }
    }
    void RefreshMonthDays(){
        m_monthDays.text = GetAttendanceMonthDay() + "";
    }

    void ShowMonthAttendanceItem() {
        float row = 5;
        if(m_scroll==null)
        {
            m_scroll = this.transform.GetChild(0);
            RectTransform rect = (RectTransform)m_scroll;
            // Five cells per row: height = 105 + 105*ceil(days/5). For 31 days that is 105 + 105*7
            // = 840. Because row is a float, the division is not truncated.
            rect.sizeDelta = new Vector3(0, 105 + (105*Mathf.CeilToInt(GetMonthDays() / row)), 0);
        }
        // The reward table is chosen by month length, for example "sign_in_30", and its rows are
        // keyed by day number.
        CSVReader reader = ConfigManager.GetCsvData("sign_in_" + GetMonthDays());
        for (int i = 0; i < 32; i++) {
            int iDay = i + 1;
            if (iDay > GetMonthDays()) {
                break;
            }
            Vector3 position =new Vector3(0 ,0 , 0);
            GameObject obj = Instantiate(m_itemPrefab, position, Quaternion.identity) as GameObject;
            obj.transform.SetParent(m_scroll,false);
            obj.name = "attItem_" + (iDay);
            obj.GetComponent<AttendanceItem>().CreateItemStatus(reader.getIntById(iDay+"", "items_ID"), reader.getIntById(iDay+"", "items_type"), reader.getIntById(iDay+"", "items_nub"), reader.getIntById(iDay+"", "VIP_level"));
        }
    }

    /// <summary>
    /// True unless the stored last check-in date equals today. The stored values start at 0, so a
    /// first run always counts as a different day.
    /// </summary>
    bool GetIsDifferentDay() {
        if (m_year != GetLastYear()) {
            return true;
        }
        if (m_month != GetLastMonth()) {
            return true;
        }
        if (m_day != GetLastDays()) {
            return true;
        }
        return false;
    }

    void HideCheckText() {
        m_checkText.gameObject.SetActive(false);
        m_checkText.localPosition = new Vector3(m_checkText.localPosition.x, m_checkText.localPosition.y - 120, m_checkText.localPosition.z);
    }

    void ShowMonthAttendanceEffect() {
        if (GetIsDifferentDay()) {
            m_checkText.gameObject.SetActive(true);
            m_checkText.DOLocalMoveY(m_checkText.localPosition.y + 120, 1.5f).OnComplete(HideCheckText);
            // Marks the next unclaimed day, not today's calendar day. After 4 check-ins this
            // month, cell 5 and CSV row 5 are used whatever the date.
            Transform tra = this.transform.Find("scroll/attItem_" + (GetAttendanceMonthDay() + 1));
            tra.GetComponent<AttendanceItem>().finishStatus();
            CSVReader reader = ConfigManager.GetCsvData("sign_in_" + GetMonthDays());
            GameDefine.ObjectInfo info;
            info.objectId = reader.getIntById((GetAttendanceMonthDay() + 1) + "", "items_ID");
            info.objectType = (GameDefine.EN_ObjectType)reader.getIntById((GetAttendanceMonthDay() + 1) + "", "items_type");
            // VIP buyers get double the quantity only on rows whose VIP_level is 1; everyone else
            // gets the base amount.
            if (VipManage.GetInstance().GetIsBuyVip())
            {
                if (reader.getIntById((GetAttendanceMonthDay() + 1) + "", "VIP_level") == 1)
                {
                    info.objectNum = reader.getIntById((GetAttendanceMonthDay() + 1) + "", "items_nub") * 2;
                }
                else
                {
                    info.objectNum = reader.getIntById((GetAttendanceMonthDay() + 1) + "", "items_nub");
                }
            }
            else
            {
                info.objectNum = reader.getIntById((GetAttendanceMonthDay() + 1) + "", "items_nub");
            }

            AddObjectManager.Instance.AddObjectByObjectInfo(info);
            // The counters are raised before the date is stored. refreshAllAwardStatus then reads
            // the new cumulative count, and RefreshAttButton finds the same day and disables the
            // button.
            SetAttendanceMonthDay();
            SetLastDays(m_day);
            SetLastMonth(m_month);
            SetLastYear(m_year);
            m_attAddScript.refreshAllAwardStatus();
            RefreshAttButton();
        }
    }

    int GetMonthDays() {
        // Valid only after GetNetTime has set the date. Year and month 0 are out of range for
        // DaysInMonth, which throws.
        int Days = DateTime.DaysInMonth(m_year,m_month);
        return Days;
    }
    void AttendanceMonthDayClear() {
        PlayerPrefs.SetInt("attendanceMonthDays",0);
    }
    public int GetAttendanceMonthDay() {
        return PlayerPrefs.GetInt("attendanceMonthDays");
    }
    void SetAttendanceMonthDay() {
        int monthDays = PlayerPrefs.GetInt("attendanceMonthDays") + 1;
        PlayerPrefs.SetInt("attendanceMonthDays", monthDays);
        RefreshMonthDays();
        m_attAddScript.SetAttendanceAddDay();
    }
    int GetLastYear() {
        return PlayerPrefs.GetInt("lastYear");
    }
    void SetLastYear(int year) {
        PlayerPrefs.SetInt("lastYear",year);
    }
    int GetLastMonth(){
        return PlayerPrefs.GetInt("lastMonth");
    }
    void SetLastMonth(int month) {
        PlayerPrefs.SetInt("lastMonth", month);
    }
    int GetLastDays() {
        return PlayerPrefs.GetInt("lastDay");
    }
    void SetLastDays(int day){
        PlayerPrefs.SetInt("lastDay",day);
    }
    public void CloseAttendance() {
        // Finds the window by the name "attendanceSystem", which AttendanceManager.OpenAttendance
        // gives it.
        Destroy(GameObject.Find("attendanceSystem"));
    }
}
