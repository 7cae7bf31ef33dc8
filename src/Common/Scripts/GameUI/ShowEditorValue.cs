/*
 * Displays on its Text the base unit that DebugUIManager returns for this object's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowEditorValue : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		Text text = this.GetComponent<Text>();
		text.text = DebugUIManager.GetEditorDefaultInfo(this.transform.name); 

	}
}
