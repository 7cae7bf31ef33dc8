/*
 * Plays a three-stage effect by switching on child objects on timers: the first burst at once, the
 * trail 0.17 s later, and the second burst 0.5 s after that. The second burst also opens the buff
 * interface on the grandparent's ItemChooseManager. After another 1.5 s all three children are
 * hidden again, so the sequence can be replayed.
 */
using UnityEngine;

public class BufferEffect : MonoBehaviour {

	void Start () {
	
	}
	public void PlayBuffEffect()
	{
		transform.Find ("uief_baodian_02_01").gameObject.SetActive (true);
		Invoke ("showTuoWeiEffect", 0.17f);
	}

	private void showTuoWeiEffect()
	{
		transform.Find ("uief_shexian_tuowei01").gameObject.SetActive (true);
		Invoke ("showBoomEffect", 0.5f);
	}

	private void showBoomEffect()
	{
		transform.Find ("uief_baodian_02").gameObject.SetActive (true);
        transform.parent.parent.GetComponent<ItemChooseManager>().showBuffInterface();
		Invoke ("resetEffect", 1.5f);
	}
	
	private void resetEffect()
	{
		transform.Find ("uief_baodian_02_01").gameObject.SetActive (false);
		transform.Find ("uief_shexian_tuowei01").gameObject.SetActive (false);
		transform.Find ("uief_baodian_02").gameObject.SetActive (false);
	}

}
