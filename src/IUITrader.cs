using System.Collections.Generic;

/// <summary>
/// Something the trade window exchanges items with, such as an airdrop box; UI_Trade moves slots
/// in and out of the returned list.
/// </summary>
public interface IUITrader
{
	List<InventorySlot> GetTraderSlots();
}
