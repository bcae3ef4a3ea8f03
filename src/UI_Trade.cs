using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trade window: the trader's items and the player's inventory side by side; clicking a row moves
/// its whole slot to the other side.
/// </summary>
public class UI_Trade : MonoBehaviour
{
	public GameObject window;
	public Transform traderListContent;
	public Transform inventoryListContent;
	public GameObject prefab_itemBox;

	[HideInInspector]public IUITrader trader;

	private List<UI_ItemBox> traderItemBoxes = new List<UI_ItemBox>();
	private List<UI_ItemBox> inventoryItemBoxes = new List<UI_ItemBox>();

	public bool isVisible
	{
		get
		{
			return this.window.active;
		}
	}

	private void Awake()
	{
		System_UIItems.singleton.ui_trade = this;
		this.Hide();
	}

	public void Show(IUITrader newTrader, TradeMode mode)
	{
		this.trader = newTrader;
		this.window.SetActive(true);
		this.UpdateTraderItems();
		this.UpdateInventoryItems();
	}

	public void Hide()
	{
		this.window.SetActive(false);
		this.trader = null;
	}

	/// <summary>
	/// Does nothing while no trader is shown.
	/// </summary>
	public void UpdateTraderItems()
	{
		if (this.trader == null)
		{
			return;
		}
		UI_ItemBox.FillList(this.traderItemBoxes, this.prefab_itemBox, this.traderListContent, this.trader.GetTraderSlots());
	}

	private void UpdateInventoryItems()
	{
		UI_ItemBox.FillList(this.inventoryItemBoxes, this.prefab_itemBox, this.inventoryListContent, System_Inventory.singleton.slots);
	}

	/// <summary>
	/// A trader's slot goes into the inventory and leaves the trader only if the inventory took it;
	/// an inventory slot leaves the inventory and joins the trader's list.
	/// </summary>
	public void MoveItem(UI_ItemBox itemBox)
	{
		List<InventorySlot> traderSlots = this.trader.GetTraderSlots();
		InventorySlot slot = itemBox.slot;

		if (traderSlots.Contains(slot))
		{
			if (System_Inventory.singleton.addItem(slot.type, slot.count))
			{
				traderSlots.Remove(slot);
			}
		}
		else
		{
			traderSlots.Add(slot);
			System_Inventory.singleton.deleteIventorySlot(slot);
		}

		this.UpdateTraderItems();
		this.UpdateInventoryItems();
	}
}
