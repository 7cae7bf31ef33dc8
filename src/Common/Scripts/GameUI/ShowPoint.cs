using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShowPoint : MonoBehaviour, IPointerClickHandler {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	#region IPointerClickHandler implementation

	public void OnPointerClick (PointerEventData eventData)
	{
		// Needs at least one active touch. GetTouch(0) throws when there is none, as with a mouse
		// click.
		this.gameObject.GetComponent<Text>().text = Input.GetTouch (0).position.ToString ();
	}

	#endregion
}
