using UnityEngine;

public class GameSetting : MonoBehaviour {

	public static int GAME_FPS = 30;

	// Use this for initialization
	void Start () {
		// GAME_FPS is static, so a change made before Start takes effect here.
		Application.targetFrameRate = GAME_FPS;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
