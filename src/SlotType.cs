/// <summary>
/// Where an inventory slot sits. equipInventorySlot tries the equipment positions in this order,
/// so a gun goes to Weapon1 first. Fists is no position: it is the active slot with no weapon.
/// </summary>
public enum SlotType
{
	None,
	Backpack,
	Weapon1,
	Weapon2,
	Weapon3,
	Throwable,
	Consumable,
	Head,
	Chest,
	Fists
}
