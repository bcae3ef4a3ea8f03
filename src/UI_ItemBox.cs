using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of an item list: the slot it shows and its texts.
/// </summary>
public class UI_ItemBox : MonoBehaviour
{
	public Text txt_name;
	public Text txt_count;
	public Text txt_slotType;

	[HideInInspector]public InventorySlot slot;

	public void UpdateInfo(InventorySlot inventorySlot)
	{
		slot = inventorySlot;
		txt_name.text = System_Items.singleton.GetItemInfo(slot.type).Name;
		txt_count.text = slot.count.ToString();
		txt_slotType.text = slot.slotType.ToString();
	}

	/// <summary>
	/// Only one of the two windows takes input at a time: while trading, a row moves its item;
	/// otherwise it opens the inventory's action menu.
	/// </summary>
	public void OnClick()
	{
		if (System_UIItems.singleton.ui_trade.isVisible)
		{
			System_UIItems.singleton.ui_trade.MoveItem(this);
		}
		else
		{
			System_UIItems.singleton.ui_inventory.dropdownMenu.Show(this);
		}
	}

	/// <summary>
	/// Shows one row per slot under content, reusing the rows made before and hiding the rest.
	/// Rows are named after content and their index, e.g. "InventoryList0".
	/// </summary>
	public static void FillList(List<UI_ItemBox> boxes, GameObject prefab, Transform content, List<InventorySlot> slots)
	{
		for (int i = 0; i < slots.Count; i++)
		{
			if (i == boxes.Count)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
				gameObject.transform.SetParent(content, false);
				gameObject.name = content.name + i;
				boxes.Add(gameObject.GetComponent<UI_ItemBox>());
			}
			boxes[i].gameObject.SetActive(true);
			boxes[i].UpdateInfo(slots[i]);
		}

		for (int i = slots.Count; i < boxes.Count; i++)
		{
			boxes[i].gameObject.SetActive(false);
		}
	}
}
