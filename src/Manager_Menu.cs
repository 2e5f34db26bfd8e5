/*
 * Keeps one selected menu item and tells the previous one to deselect when a different item
 * reports a click.
 */
using UnityEngine;

public class Manager_Menu : MonoBehaviour {

	public GameObject[] menuItems;
	GameObject selectedItem;

	void Message_ItemClicked(GameObject source){
		if(source != selectedItem && selectedItem != null){
			selectedItem.SendMessage("Message_Deselect");
		}
		selectedItem = source;
	}


}
