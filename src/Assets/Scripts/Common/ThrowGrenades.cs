/*
 * Drives one throwable-item button. Its GameObject name picks the rocket launcher (item_1, 402) or
 * the grenade (401), and that choice also selects which aim event it sends and which throw and
 * give-up events it listens to. A click with stock starts aiming; a throw event then consumes one
 * item, records usage and refreshes the count, while a give-up event only ends aiming. Stock is
 * reread from ItemManager at Start, after a throw and whenever player data changes.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.EventSystems;

/// <summary>
/// 投掷道具按钮：item_1 火箭筒(402)，item_2 手雷(401)
/// </summary>
public class ThrowGrenades : MonoBehaviour, IPointerClickHandler
{
    public CrossHairSight m_crossHairSight;
    //是否拿着道具瞄准
    private bool m_isCatch = false;
    private bool m_isRpg;
    private ObscuredInt m_itemId;
    private ObscuredInt m_itemNum;
    private bool m_isShowButton = true;

    void Awake()
    {
        // Must come before the registrations below, since m_isRpg picks the event names, and
        // OnDestroy relies on it to unregister the same ones.
        m_isRpg = gameObject.name.Equals("item_1");
        m_itemId = m_isRpg ? 402 : 401;
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, updateItemNum);
        vp_GlobalEvent.Register(m_isRpg ? EventName.UITHROWRPG : EventName.UITHROWGRENADE, UIThrow);
        vp_GlobalEvent.Register(m_isRpg ? EventName.RPG_GIVEUP : EventName.GRENADE_GIVEUP, GiveUp);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, updateItemNum);
        vp_GlobalEvent.Unregister(m_isRpg ? EventName.UITHROWRPG : EventName.UITHROWGRENADE, UIThrow);
        vp_GlobalEvent.Unregister(m_isRpg ? EventName.RPG_GIVEUP : EventName.GRENADE_GIVEUP, GiveUp);
    }

    void Start()
    {
        // CrossHairSight answers this event with its own transform, so the field is replaced only
        // when a crosshair is listening.
        Transform trans = vp_GlobalEventReturn<Transform>.Send(EventName.GETUISLIP);
        if (trans)
        {
            m_crossHairSight = trans.GetComponent<CrossHairSight>();
        }
        updateItemNum();
    }

    public bool GetIsCatchGrenades()
    {
        return m_isCatch;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Hidden buttons and a button that is already aiming ignore clicks, so one aim cannot
        // start twice.
        if (!m_isShowButton || m_isCatch)
        {
            return;
        }
        if (m_itemNum > 0)
        {
            m_isCatch = true;
            vp_GlobalEvent.Send(m_isRpg ? EventName.RPG_AIM : EventName.GRENADE_AIM);
        }
        else
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Item, true);
        }
    }

    //扔出后减少道具
    private void UIThrow()
    {
        m_isCatch = false;
        GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
        info.objectType = GameDefine.EN_ObjectType.ObjectItem;
        // The count of -1 is what turns this into the use of one item.
        info.objectNum = -1;
        info.objectId = m_itemId;
        AddObjectManager.Instance.AddObjectByObjectInfo(info);
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_useItem, 1);
        if (m_isRpg)
        {
            GameStatistics.addRPGCount(1);
        }
        else
        {
            GameStatistics.addGreanadeCount(1);
        }
        updateItemNum();
    }

    private void GiveUp()
    {
        m_isCatch = false;
    }

    private void updateItemNum()
    {
        m_itemNum = ItemManager.instance.getItemNumById(m_itemId);
        transform.Find("Text").GetComponent<Text>().text = m_itemNum.ToString();
    }

    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        // Alpha 0 only hides the image and count; clicks are blocked by m_isShowButton, not by the
        // colour.
        Color _Color = new Color(1.0f, 1.0f, 1.0f, m_isShowButton ? 1f : 0f);
        GetComponent<Image>().color = _Color;
        transform.Find("Text").GetComponent<Text>().color = _Color;
    }
}
