/*
 * Switches the combat-power comparison mode on pointer down, choosing max or current level from
 * the GameObject name, ButtonMaxComp or ButtonLevelComp; any other name only plays the click
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponCompare : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler
{
    public string m_objName = string.Empty;
    void Start()
    {
        // The name is cached once in Start, so renaming the object afterwards does not change
        // which mode it selects.
        m_objName = gameObject.name;
    }
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        if (m_objName.Equals("ButtonMaxComp"))
        {
            WeaponDataManager.instance.weaponChangeCompareMode(WeaponDataManager.WEAPONCOMPAREMAX);
        }
        else if (m_objName.Equals("ButtonLevelComp"))
        {
            WeaponDataManager.instance.weaponChangeCompareMode(WeaponDataManager.WEAPONCOMPARELEVEL);
        }
    }
}
