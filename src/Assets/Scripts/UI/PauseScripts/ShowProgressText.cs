/*
 * Shows value times 100, truncated toward zero: 0.456 displays as 45.
 */
using UnityEngine;

public class ShowProgressText : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	public void SetProgressText(float value){
		GetComponent<UnityEngine.UI.Text>().text = ((int)(value*100)).ToString();
	}
}
