/*
 * Drives the full-screen hurt overlay. A PLAYER_HURT event starts a 0.5-second flash. FixedUpdate
 * pulses the overlay's alpha between 0 and 1 while the flash is active or HP is below 30, and
 * otherwise clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHurtEffect : MonoBehaviour
{
    private bool isPlayHurt;
    private float updateTime;
    private Image m_sprite;
    private bool m_isShow;
    private bool m_isShowEffect;
    private HPProgressUpdate m_progressScript;

    private void Awake()
    {
        vp_GlobalEvent.Register(EventName.PLAYER_HURT, ShowEffectSingle);
    }

    // Use this for initialization
    void Start()
    {
        m_sprite = transform.GetComponent<Image>();
        m_progressScript = GameObject.Find("hpProgress").GetComponent<HPProgressUpdate>();
    }
    private void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYER_HURT, ShowEffectSingle);
    }

    void FixedUpdate()
    {
        // Either condition keeps the pulse running, so low HP pulses continuously even with no new
        // hits.
        if (m_progressScript.GetHpPercent() < 30 || m_isShowEffect)
        {
            showHurtEffect();
        }
        else
        {
            cancelShowEffect();
            m_sprite.color = new Color(1, 1, 1, 0);
        }

    }

    public void ShowEffectSingle()
    {
        // A hurt event during an active flash is ignored, so the 0.5-second cancel is never
        // scheduled twice.
        if (!m_isShowEffect)
        {
            m_isShowEffect = true;
            m_sprite.color = new Color(1, 1, 1, 1);
            Invoke("cancelShowEffect", 0.5f);
        }
    }

    private void cancelShowEffect()
    {
        m_isShowEffect = false;
    }

    private void showHurtEffect()
    {
        // The direction flips only at alpha exactly 1 or exactly 0. Lerp clamps t, so after 0.25
        // seconds alpha lands exactly on its end value and triggers the flip. Time.deltaTime
        // inside FixedUpdate is the fixed step.
        if (m_sprite.color.a == 1)
        {
            m_isShow = false;
            updateTime = 0;
        }
        else if (m_sprite.color.a == 0)
        {
            m_isShow = true;
            updateTime = 0;
        }
        if (!m_isShow)
        {
            updateTime += Time.deltaTime;
            m_sprite.color = new Color(1, 1, 1, Mathf.Lerp(1f, 0f, updateTime / 0.25f));
        }
        else
        {
            updateTime += Time.deltaTime;
            m_sprite.color = new Color(1, 1, 1, Mathf.Lerp(0f, 1f, updateTime / 0.25f));
        }
    }
}
