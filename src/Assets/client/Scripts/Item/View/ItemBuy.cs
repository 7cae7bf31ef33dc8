using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemBuy : MonoBehaviour, IPointerClickHandler {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The click only forwards to ItemManager.buy.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		
		ItemManager.instance.buy();

	}
}
