using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 僵尸近身攻击时的抓痕
/// </summary>
public class ZombiAttackEffect : MonoBehaviour
{
    private Image m_image;

    void Awake()
    {
        m_image = GetComponent<Image>();
        vp_GlobalEvent<EnemyModel, int>.Register(EventName.SHOW_ZOMBIE_ATTACK, Show);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<EnemyModel, int>.Unregister(EventName.SHOW_ZOMBIE_ATTACK, Show);
    }

    void Show(EnemyModel model, int hand)
    {
        gameObject.SetActive(true);
        transform.localScale = new Vector3(hand == 1 ? -1f : 1f, 1f, 1f);
        m_image.color = Color.white;
        m_image.DOFade(0f, 1f);
    }
}
