/*
 * Hides the weapon level-up arrow effect when the object starts and again each time it is
 * re-enabled. Clicks are accepted but do nothing. Start also caches the AudioSource on the same
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WeponLevelUp : MonoBehaviour,IPointerClickHandler
{
    protected AudioSource m_Audio;

    public GameObject m_effectWeaponLevelUp;//升级箭头特效

    private void Start()
    {
        m_Audio = gameObject.transform.gameObject.GetComponent<AudioSource>();

        if (m_effectWeaponLevelUp!=null)
        {
            m_effectWeaponLevelUp.SetActive(false);
        }

    }

    private void OnEnable()
    {
        m_effectWeaponLevelUp.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }
}
