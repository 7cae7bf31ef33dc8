/*
 * Shows a kill badge on ENEMYDEAD_SHOW2: the headshot icon when head is 1, otherwise the Dead icon
 * for the kill count clamped to 1–7. The badge and its background both pop from 3.5 times size to
 * normal in 0.2 s, then fade in over 1 s and out over 0.5 s.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;
using UnityEngine.UI;
public class HitHeadEffect : MonoBehaviour {

	UnityEngine.UI.Image m_image;
	UnityEngine.UI.Image m_imageBg;

	Hashtable m_imgs = new Hashtable();
	void Awake()
	{
		vp_GlobalEvent<EnemyModel,int,int>.Register(EventName.ENEMYDEAD_SHOW2, showHitDeadEffect);
		m_image = transform.Find ("hitHeadImg").GetComponent<UnityEngine.UI.Image> ();
		m_image.color = new Color(1,1,1,0);

		m_imageBg = transform.Find ("hitHeadBg").GetComponent<UnityEngine.UI.Image> ();
		m_imageBg.color = new Color(1,1,1,0);

		// Sprites load once here; the keys Dead_1 to Dead_7 and Head_1 match the lookups in
		// showHitDeadEffect.
		for (int i = 1; i <= 7; i++) {
			m_imgs.Add ("Dead_"+i, IconManager.Instance.GetSpriteByImgName("battleUI/hitDead_"+i));
		}
		m_imgs.Add ("Head_1", IconManager.Instance.GetSpriteByImgName("battleUI/hitHead_1"));
	}

	void OnDestroy()
	{
		vp_GlobalEvent<EnemyModel,int,int>.Unregister(EventName.ENEMYDEAD_SHOW2, showHitDeadEffect);
	}

	void showHitDeadEffect(EnemyModel model,int head, int count)
	{
		if(head == 1)
		{
			// Headshots are also tallied in GameStatistics by enemy type.
			GameStatistics.addHitHeadCount(1,model.enemy_type);
		}
		// E.g. count 0 shows Dead_1 and count 9 shows Dead_7.
		count = Mathf.Max(count , 1);
		count = Mathf.Min(count , 7);

		if (head == 1) {
			m_image.sprite = (Sprite)m_imgs["Head_1"];
		} else {
			m_image.sprite = (Sprite)m_imgs["Dead_" + count];
		}

		m_image.SetNativeSize();
		m_image.color = new Color(1,1,1,0.8f);
		m_image.rectTransform.localScale = Vector3.one*3.5f;
		m_image.rectTransform.DOScale (1f, 0.2f);
			
		Sequence m_sequence;
		m_sequence = DOTween.Sequence();
		m_sequence.Append (m_image.DOFade (1, 1f));
		m_sequence.Append (m_image.DOFade (0, 0.5f));


		m_imageBg.SetNativeSize();
		m_imageBg.color = new Color(1,1,1,0.8f);
		m_imageBg.rectTransform.localScale = Vector3.one*3.5f;
		m_imageBg.rectTransform.DOScale (1f, 0.2f);

		Sequence m_sequence2;
		m_sequence2 = DOTween.Sequence();
		m_sequence2.Append (m_imageBg.DOFade (1, 1f));
		m_sequence2.Append (m_imageBg.DOFade (0, 0.5f));
	}
}
