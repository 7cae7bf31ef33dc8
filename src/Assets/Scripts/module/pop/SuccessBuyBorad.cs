/*
 * Runs a purchase-success popup. It disables its animation if the game is paused when it wakes and
 * starts guide step 40. On close it destroys its root immediately, finishes guide 33, starts guide
 * 41 and plays a click.
 */
using UnityEngine;

/// <summary>
/// 商品购买成功弹窗
/// </summary>
public class SuccessBuyBorad : MonoBehaviour {

    private Animation m_anim;
	void Awake () {
        m_anim = transform.Find("PanelBg").GetComponent<Animation>();
        if (Time.timeScale == 0)
        {
            m_anim.enabled = false;
        }
	}
    void Start() {
        vp_GlobalEvent<int>.Send("GUIDE_START", 40);
    }
	void Update () {
	
	}

    public void RemoveSelf()
    {
        DestroyImmediate(transform.parent.gameObject);
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 33);
        vp_GlobalEvent<int>.Send("GUIDE_START", 41);
        AudioMusicManager.PlayEffectByID("UI_button");
    }
}
