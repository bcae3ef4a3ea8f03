/*
 * Holds one inventory slot's item type, stack count and slot type.
 */
using UnityEngine;

public class InventorySlot
{
	public int count;
	public ItemType type;
	public SlotType slotType;
}
