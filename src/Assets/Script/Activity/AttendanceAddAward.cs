/*
 * Drives one tile of the cumulative reward strip. It derives its reward id from its object name,
 * reads the required day count, and keeps its sprite in step with the parent AttendanceAdd. There
 * are three states (days not reached, claimable, claimed), each with a normal and a pressed
 * sprite. A click makes this tile the selected reward in the parent panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AttendanceAddAward : MonoBehaviour, IPointerClickHandler {
    public Sprite m_noGetAward;
    public Sprite m_unGetAward;
    public Sprite m_getAward;
    public Sprite m_noGetAwardPress;
    public Sprite m_unGetAwardPress;
    public Sprite m_getAwardPress;
    AttendanceAdd m_awardAddScript;
    int m_awardID;
    int m_awardDay;
    Vector3 m_normalScale = new Vector3(0.9f, 0.9f, 0.9f);
    Vector3 m_pressScale = new Vector3(1.1f, 1.1f, 1.1f);
    void Start () {
        m_awardAddScript = transform.parent.GetComponent<AttendanceAdd>();
        // "addAward_7" gives id 7; a name without a numeric suffix makes int.Parse throw.
        string AwardName = this.transform.name.Substring(transform.name.LastIndexOf("_") + 1);
        m_awardID = int.Parse(AwardName);
        m_awardDay = sign_in_total.Instance().getIntById(m_awardID+"","day");
        transform.Find("awardDayText").GetComponent<Text>().text = m_awardDay + ((m_awardDay>1)?"天":"Days");
        refreshAwardStatus();
    }

    public void SetSpriteScale(Sprite _orgSprite, Sprite _tarSprite, float _scale)
    {
        _tarSprite = Sprite.Create(_orgSprite.texture, new Rect(_orgSprite.rect.x, _orgSprite.rect.y, _orgSprite.rect.width * _scale, _orgSprite.rect.height * _scale), new Vector2(0.5f, 0.5f));
    }


    /// <summary>
    /// Infers whether the tile is selected from the sprite it shows: any of the three normal
    /// sprites means unselected, and any other sprite, including the prefab's initial one, means
    /// selected. The state check runs in order: days not reached first, then claimed, then
    /// claimable.
    /// </summary>
    public void refreshAwardStatus() {
        Image img = GetComponent<Image>();
        bool isTabSelect;
        if (img.sprite == m_noGetAward || img.sprite == m_getAward || img.sprite == m_unGetAward) {
            isTabSelect = false;
        } else {
            isTabSelect = true;
        }
        // A 7-day reward with 5 accumulated days shows the "not reached" sprite, even if its claim
        // flag is set.
        if (m_awardDay > m_awardAddScript.GetAttendanceAddDay()) {  //天数未到
            if (isTabSelect) {
                img.sprite = m_noGetAwardPress;
            } else {
                img.sprite = m_noGetAward;
            }
        } else if (m_awardAddScript.GetAwardStatus(m_awardID)) { //已领取
            if (isTabSelect) {
                img.sprite = m_getAwardPress;
            } else {
                img.sprite = m_getAward;
            }
        } else {
            if (isTabSelect) {
                img.sprite = m_unGetAwardPress;
            } else {
                img.sprite = m_unGetAward;
            }
        }
        if (isTabSelect)
        {
            img.transform.localScale = m_normalScale;
        }
        else
        {
            img.transform.localScale = m_pressScale;
        }
    }
    /// <summary>
    /// This method and setAwardGet change only the sprite, never the scale.
    /// </summary>
    public void setAwardFinish() {
        Image img = GetComponent<Image>();
        img.sprite = m_getAward;
    }
    public void setAwardGet() {
        Image img = GetComponent<Image>();
        img.sprite = m_unGetAward;
    }
    /// <summary>
    /// Selection is shown by scale alone; the sprite stays as it is.
    /// </summary>
    public void setAwardPress() {
        Image img = GetComponent<Image>();
        img.transform.localScale = m_pressScale;
    }
    public void setAwardNormal() {
        Image img = GetComponent<Image>();
        img.transform.localScale = m_normalScale;
    }
    public void OnPointerClick(PointerEventData eventData) {
        m_awardAddScript.RefreshAwardInfo(m_awardID);
    }
}
