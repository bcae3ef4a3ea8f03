using UnityEngine;

/// <summary>
/// The action menu of the inventory window; each CSItemMenu child acts on the row it is attached to.
/// </summary>
public class UI_DropdownMenu : MonoBehaviour
{
	public void Show(UI_ItemBox itemBox)
	{
		CSItemMenu[] items = GetComponentsInChildren<CSItemMenu>(true);
		for (int i = 0; i < items.Length; i++)
		{
			items[i].AttachedCSItem = itemBox;
		}
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
