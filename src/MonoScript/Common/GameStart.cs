using UnityEngine;

public class GameStart : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Called only to create the GuideManager singleton at start.
		GuideManager.Instance ();
	}

}
