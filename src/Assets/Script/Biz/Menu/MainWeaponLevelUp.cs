/*
 * When clicked, reports guide step DES_35 as finished and calls MainFunc.gotoWeapon for the slot
 * given by m_index, then sends the exit-equip-model event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainWeaponLevelUp : MonoBehaviour, IPointerClickHandler 
{

	public int m_index = 0;
	protected AudioSource m_Audio;

	void Start()
	{
		m_Audio = this.gameObject.GetComponent<AudioSource> ();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		AudioMusicManager.PlayEffectByID("UI_button");
		vp_GlobalEvent<int>.Send(("GUIDE_FINISH"), (int)GlobalData.GUIDE_DES.DES_35);

		// Takes the last two digits of the ID as a one-based index; for example, 1103005 gives
		// 1103, then 3, then 2. An empty slot gives -1, so gotoWeapon is skipped.
		int index = PlayerDataManager.GetInstance().GetFirstWeaponIDs () / 1000 % 100 - 1;
		switch(m_index)
		{
		case 1:
			index = PlayerDataManager.GetInstance().GetSecondWeaponIDs () / 1000 % 100 - 1;
			break;
		case 2:
			index = PlayerDataManager.GetInstance().GetThirdWeaponIDs () / 1000 % 100 - 1;
			break;
		}
		if(index >= 0)
		{
			MainFunc.gotoWeapon(m_index, index);
		}

		vp_GlobalEvent.Send(EventName.EXITEQUIPMODEL);
	}
}
