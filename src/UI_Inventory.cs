using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inventory window: one UI_ItemBox row per System_Inventory slot, rebuilt on every inventory
/// change while shown; a row's action menu uses, equips, unequips, drops or swaps its slot.
/// </summary>
public class UI_Inventory : MonoBehaviour, IListener_Inventory
{
	public GameObject window;
	public Transform itemListContent;
	public GameObject prefab_itemBox;
	public UI_DropdownMenu dropdownMenu;

	private List<UI_ItemBox> itemBoxes = new List<UI_ItemBox>();

	// The first "swap" picks a slot, the next one swaps it with the second row.
	private InventorySlot swapSlot;

	public bool isVisible
	{
		get
		{
			return this.window.active;
		}
	}

	private void Awake()
	{
		System_UIItems.singleton.ui_inventory = this;
		this.Hide();
	}

	private void OnEnable()
	{
		System_Inventory.eventHandlers.AddHandler(this);
	}

	private void OnDisable()
	{
		System_Inventory.eventHandlers.RemoveHandler(this);
	}

	public void Show()
	{
		this.window.SetActive(true);
		this.Refresh();
	}

	public void Hide()
	{
		this.dropdownMenu.Hide();
		this.swapSlot = null;
		this.window.SetActive(false);
	}

	private void Refresh()
	{
		UI_ItemBox.FillList(this.itemBoxes, this.prefab_itemBox, this.itemListContent, System_Inventory.singleton.slots);
	}

	public void OnDropdownMenuAction(UI_ItemBox itemBox, string action)
	{
		System_Inventory inventory = System_Inventory.singleton;
		InventorySlot slot = itemBox.slot;

		if (action == "use")
		{
			inventory.useInventorySlot(slot);
		}
		else if (action == "equip")
		{
			inventory.equipInventorySlot(slot);
		}
		else if (action == "unequip")
		{
			inventory.unequipInventorySlot(slot);
		}
		else if (action == "drop_one")
		{
			inventory.dropOneInventorySlot(slot);
		}
		else if (action == "drop_all")
		{
			inventory.dropAllInventorySlot(slot);
		}
		else if (action == "swap")
		{
			if (this.swapSlot == null)
			{
				this.swapSlot = slot;
			}
			else
			{
				inventory.trySwapInventorySlots(this.swapSlot, slot);
				this.swapSlot = null;
			}
		}
	}

	public void OnInventoryModified()
	{
		if (this.isVisible)
		{
			this.Refresh();
		}
	}

	/// <summary>
	/// What was dropped lands in front of the player as a pickup that keeps its count.
	/// </summary>
	public void OnInventorySlotDropped(InventorySlot slot, int droppedAmount)
	{
		Character ch = PlayerCharacter.Singleton.ch;
		ItemPickup ip = ItemManager.Singleton.instantiateItemPickupAndSetupPhysics(slot.type, ch.getEyes() + ch.transform.forward, droppedAmount, ItemPickup.getAndIncreaseNetItemCounter());
		if (ip != null)
		{
			ip.bDroppedByPlayer = true;
		}
	}

	public void OnInventorySlotDeleted(InventorySlot slot)
	{
	}

	public void OnInventorySlotUse(InventorySlot slot)
	{
	}

	public void OnInventorySlotEquipped(InventorySlot slot)
	{
	}
}
