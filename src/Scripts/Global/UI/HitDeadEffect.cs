/*
 * Plays the KillOne sound on this object's AudioSource for every ENEMYDEAD_SHOW2 event, whatever
 * its arguments.
 */
using UnityEngine;

public class HitDeadEffect : MonoBehaviour {
	void Awake()
	{
		vp_GlobalEvent<EnemyModel,int,int>.Register(EventName.ENEMYDEAD_SHOW2, PlayAudio);
	}

	void PlayAudio(EnemyModel model,int head, int count)
	{
		AudioMusicManager.PlayEffectByID ("KillOne",GetComponent<AudioSource>(), 0f, false);
	}

	void OnDestroy()
	{
		vp_GlobalEvent<EnemyModel,int,int>.Unregister (EventName.ENEMYDEAD_SHOW2, PlayAudio);
	}
}
