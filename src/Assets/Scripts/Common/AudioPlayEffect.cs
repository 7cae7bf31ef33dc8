using UnityEngine;

public class AudioPlayEffect : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
	    
	}
	
    /// <summary>
    /// 播放UI点击的通用语音
    /// </summary>
    public void AudioPlay()
    {
        // Public and parameterless, so it can be wired as a UI click callback.
        AudioMusicManager.PlayEffectByID("UI_button");
    }
}
