/*
 * Button handler that reports guide step 4 as finished and plays the button sound.
 */
using UnityEngine;

public class EnterChoose : MonoBehaviour {


	void Start () {
	
	}
	public void EnterChooseItem()
	{
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 4);
		AudioMusicManager.PlayEffectByID("UI_button");
	}

}
