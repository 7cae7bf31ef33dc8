/*
 * Fills one material slot of an upgrade panel with the item's board and icon, its owned and
 * required counts, and its name, and makes the slot's button send an event carrying the item id.
 * The two Init methods do the same work for equipment and weapon requirement structs and differ
 * only in the event they send. OnDisable clears the listeners they add, so a reused slot does not
 * keep earlier handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipMaterItem : MonoBehaviour
{
    private Button m_fromBtn;
    private Image m_bgImg;
    private Image m_iconImg;
    private Text m_countTxt;
    private Text m_nameTxt;

    void Awake()
    {
        // Needs a Button on this object and child objects named background, foreground, count and
        // name.
        m_fromBtn = GetComponent<Button>();

        m_bgImg = transform.Find("background").gameObject.GetComponent<Image>();
        m_iconImg = transform.Find("foreground").gameObject.GetComponent<Image>();
        m_countTxt = transform.Find("count").gameObject.GetComponent<Text>();
        m_nameTxt = transform.Find("name").gameObject.GetComponent<Text>();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        m_fromBtn.onClick.RemoveAllListeners();
    }

    public void InitUIByEquipData(EquipUIData.ST_EQUIPREQUESTINFO data)
    {
        this.gameObject.SetActive(true);

        m_bgImg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, (int)data.m_id);
        m_iconImg.sprite = IconManager.Instance.GetSpriteOfItemByItemId((int)data.m_id);
        m_iconImg.SetNativeSize();

        int count = ItemManager.instance.getItemNumById((int)data.m_id);
        // The count text turns red when the player holds fewer than required, as in 3/5, and green
        // otherwise, as in 5/5.
        if (count < (int)data.m_count)
        {
            m_countTxt.color = new Color(255, 0, 0);
        }
        else
        {
            m_countTxt.color = new Color(30 / 255f, 1f, 0);
        }

        m_countTxt.text = string.Format("{0}/{1}", count, (int)data.m_count);
        m_nameTxt.text = items.Instance().getById(((int)data.m_id).ToString(), "items_name");

        // Each call adds another listener, and all of them stay until OnDisable removes them.
        m_fromBtn.onClick.AddListener(() =>
        {
            vp_GlobalEvent<int>.Send(EventName.ITEMSOURCEOFGETOPEN, (int)data.m_id);
        }
        );
    }
    public void InitUIByPartDAta(WeaponDataManager.ST_WEAPONREQUESTINFO data)
    {
        this.gameObject.SetActive(true);

        m_bgImg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, (int)data.m_id);
        m_iconImg.sprite = IconManager.Instance.GetSpriteOfItemByItemId((int)data.m_id);
        m_iconImg.SetNativeSize();

        int count = ItemManager.instance.getItemNumById((int)data.m_id);
        if (count < (int)data.m_count)
        {
            m_countTxt.color = new Color(255, 0, 0);
        }
        else
        {
            m_countTxt.color = new Color(30 / 255f, 1f, 0);
        }

        m_countTxt.text = string.Format("{0}/{1}", count, (int)data.m_count);
        m_nameTxt.text = items.Instance().getById(((int)data.m_id).ToString(), "items_name");

        m_fromBtn.onClick.AddListener(() =>
        {
            // Sends ITEMSOURCEOFGETOPEN1 instead of the equipment event, so listeners can tell
            // weapon part slots from equipment slots.
            vp_GlobalEvent<int>.Send(EventName.ITEMSOURCEOFGETOPEN1, (int)data.m_id);
        }
        );
    }
}
