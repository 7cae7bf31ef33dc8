/*
 * Plays a button sound when a pointer click on this object equips the shown weapon through
 * WeaponDataManager. A refused equip stays silent.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("UI/Equip/WeponEquip")]
public class WeponEquip : MonoBehaviour, IPointerClickHandler
{
    protected AudioSource m_Audio;
    void Start()
    {
        m_Audio = transform.gameObject.GetComponent<AudioSource>();
    }

    //按钮点击之后 显示详细信息
    public void OnPointerClick(PointerEventData eventData)
    {
        if (WeaponDataManager.instance.weponEquip())
        {
            AudioMusicManager.PlayEffectByID("UI_button", m_Audio, 0.0f);
        }
    }
}
