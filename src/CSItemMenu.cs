/*
 * Menu entry whose click closes the inventory dropdown, then forwards its action name and item box
 * to the inventory.
 */
using UnityEngine;
using UnityEngine.UI;

public class CSItemMenu : MonoBehaviour 
{
	public string actionName;

	public UI_ItemBox AttachedCSItem;

	public Text	Title;

	public void OnClicked()
	{
		System_UIItems.singleton.ui_inventory.dropdownMenu.Hide();
		
		// No action runs for a missing or inactive item box.
		if(AttachedCSItem != null && AttachedCSItem.gameObject.active)
			System_UIItems.singleton.ui_inventory.OnDropdownMenuAction(AttachedCSItem, actionName);
	}
}
