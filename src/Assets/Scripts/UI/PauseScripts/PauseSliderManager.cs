/*
 * Keeps the sensitivity slider in step with camera speed. Start shows the stored touch sensitivity
 * divided by 100, so 50 becomes 0.5. The plus and minus buttons step the slider by 0.01 and set
 * the camera speed to the slider value times 100.
 */
using UnityEngine;

public class PauseSliderManager : MonoBehaviour {
	private void Start(){
		GetComponent<UnityEngine.UI.Slider>().value = (int)PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen/100.0f;
	}

	public void AddButtonPress(){

		GetComponent<UnityEngine.UI.Slider>().value = GetComponent<UnityEngine.UI.Slider>().value + 0.01f;
		// The slider clamps to its own range, and only these presses push a speed to the camera,
		// not Start.
		setCameraSpeed(GetComponent<UnityEngine.UI.Slider>().value);
	}

	public void MinButtonPress(){
		GetComponent<UnityEngine.UI.Slider>().value = GetComponent<UnityEngine.UI.Slider>().value - 0.01f;
		setCameraSpeed(GetComponent<UnityEngine.UI.Slider>().value);
	}
    
	public void setCameraSpeed(float value){
        GameObject.Find("CameraRoot").GetComponent<CameraRootController>().CameraMoveSpeed = value * 100f;
	}
}
