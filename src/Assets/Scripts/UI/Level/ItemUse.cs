/*
 * Pointer click handler that asks ItemManager to use its current item.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemUse : MonoBehaviour, IPointerClickHandler {


	void Start () {
	
	}
	
	void Update () {
	
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		ItemManager.instance.use ();
	}
}
