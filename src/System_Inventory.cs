/*
 * Keeps the inventory as a flat list of InventorySlot entries. Each slot holds an item type, a
 * count, and a slotType that says whether it sits in the backpack or in an equipment position.
 * Item rules come from System_Items.singleton, so that system must be loaded first. Most changes
 * to a slot end in onInventoryModified, which drops empty slots before telling the registered
 * listeners. Per-type capacity comes from getMaxSlotsForSlotType.
 */
using System.Collections.Generic;
using UnityEngine;

public class System_Inventory : ISystem
{

	/// <summary>
	/// Set by Load and cleared by Unload. The equip and unequip methods call through this field
	/// rather than this.
	/// </summary>
	public static System_Inventory singleton;
	/// <summary>
	/// List order matters: getSlotId and getSlotInSlotTypeId return positions, and changing a
	/// slot's type moves that slot to the end.
	/// </summary>
	public List<InventorySlot> slots = new List<InventorySlot>();

	public static SystemGroup __group = SystemGroup.Game;
	public static EventHandlers<IListener_Inventory> eventHandlers = new EventHandlers<IListener_Inventory>();

    #region EVENTS

	/// <summary>
	/// Each Trigger_ method calls the matching callback on every listener in eventHandlers, in
	/// index order.
	/// </summary>
	public void Trigger_OnInventoryModified()
	{
		for(int i = 0; i < eventHandlers.Count; i++)
		{
			eventHandlers[i].OnInventoryModified();
		}
	}

	public void Trigger_OnInventorySlotDropped(InventorySlot slot, int droppedAmount)
	{
		for(int i = 0; i < eventHandlers.Count; i++)
		{
			eventHandlers[i].OnInventorySlotDropped(slot, droppedAmount);
		}
	}

	public void Trigger_OnInventorySlotDeleted(InventorySlot slot)
	{
		for(int i = 0; i < eventHandlers.Count; i++)
		{
			eventHandlers[i].OnInventorySlotDeleted(slot);
		}
	}

	public void Trigger_OnInventorySlotUse(InventorySlot slot)
	{
		for(int i = 0; i < eventHandlers.Count; i++)
		{
			eventHandlers[i].OnInventorySlotUse(slot);
		}
	}

	public void Trigger_OnInventorySlotEquipped(InventorySlot slot)
	{
		for(int i = 0; i < eventHandlers.Count; i++)
		{
			eventHandlers[i].OnInventorySlotEquipped(slot);
		}
	}

	#endregion

    #region LOAD

	public override void Load()
	{
		singleton = this;
	}

	public override void Unload()
	{
		singleton = null;
	}

	#endregion

    #region PUBLIC FUNCTIONS

	public bool trySwapInventorySlots(InventorySlot slot1, InventorySlot slot2)
	{
		return canSwapInventorySlots(slot1, slot2, true);
	}

	/// <summary>
	/// With withExecute false this only checks. When true, it swaps item type and count but keeps
	/// each slot's slotType, so the items trade positions. Each item's class must be accepted by
	/// the other slot's type. Example: a helmet in Head and a gun in Backpack fail the check,
	/// because Head rejects a Gun.
	/// </summary>
	public bool canSwapInventorySlots(InventorySlot slot1, InventorySlot slot2, bool withExecute = false)
	{
		if(slot1.type == ItemType.None)
		{
			return false;
		}

		if(slot1.type == ItemType.None && slot2.type == ItemType.None)
		{
			return false;
		}

		if(slot1 == slot2)
		{
			return false;
		}

		if(slot1 == null)
		{
			return false;
		}

		if(slot2 == null)
		{
			return false;
		}

		var itemInfo1 = System_Items.singleton.GetItemInfo(slot1.type);

		if(itemInfo1 == null)
		{
			return false;
		}

		var itemInfo2 = System_Items.singleton.GetItemInfo(slot2.type);

		if(itemInfo2 == null)
		{
			return false;
		}




		bool slot2CanContainSlot1 = canInventorySlotTypeContainItemOfClass(slot2.slotType, itemInfo1.Class);
		bool slot1CanContainSlot2 = canInventorySlotTypeContainItemOfClass(slot1.slotType, itemInfo2.Class);

		if(!slot2CanContainSlot1 || !slot1CanContainSlot2)
		{
			return false;
		}



		if(withExecute)
		{
			var tempSlotType1 = slot1.slotType;
			var tempSlotType2 = slot2.slotType;

			var tempType1 = slot1.type;
			var tempType2 = slot2.type;
			var tempCount1 = slot1.count;
			var tempCount2 = slot2.count;

			slot1.type = tempType2;
			slot2.type = tempType1;

			slot1.count = tempCount2;
			slot2.count = tempCount1;



			// Run after the swap so that a slot that received a count of 0 is cleaned up.
			onInventoryModified();
		}

		return true;
	}

	void moveInventorySlotToListEnd(InventorySlot slot)
	{
		slots.Remove(slot);
		slots.Add(slot);
	}

	public bool trySetInventorySlotType(InventorySlot slot, SlotType newSlotType)
	{
		return canInventorySlotChangeSlotTypeTo(slot, newSlotType, true);
	}




	/// <summary>
	/// The Backpack type holds up to 64 slots, None up to 100000, and every equipment type 1, so an
	/// equipment position holds a single slot.
	/// </summary>
	public int getMaxSlotsForSlotType(SlotType type)
	{
		if(type == SlotType.Backpack)
		{
			return 64;
		}

		if(type == SlotType.None)
		{
			return 100000;
		}

		return 1;
	}

	/// <summary>
	/// Example: with 64 Backpack slots, asking for 1 more gives 65 &gt; 64, so the result is false.
	/// </summary>
	public bool hasSlotTypeSpaceForSlotCount(SlotType type, int count)
	{
		int currentCount = getInventorySlotCountWithSlotType(type);
		int maxCount = getMaxSlotsForSlotType(type);

		if(currentCount + count > maxCount)
		{
			return false;
		}

		return true;
	}

    public int getInventorySlotCountWithSlotType(SlotType requiredSlotType)
    {
        int count = 0;

        for (int i = 0; i < slots.Count; ++i)
        {
            InventorySlot f_slot = slots[i];

            if (f_slot.slotType == requiredSlotType)
            {
                ++count;
            }
        }

        return count;
    }


	/// <summary>
	/// Listeners get OnInventoryModified before OnInventorySlotDeleted. Setting slot to null only
	/// clears the parameter.
	/// </summary>
	public void deleteIventorySlot(InventorySlot slot)
	{
		slots.Remove(slot);
		onInventoryModified();
		Trigger_OnInventorySlotDeleted(slot);

		slot = null;
	}

	public void deleteAllIventorySlots()
	{
		// Walks backward and fires a delete event for each slot, then sends a single modified
		// event at the end.
		for(int i = slots.Count - 1; i >= 0; --i)
		{
			var tempSlot = slots[i];

			slots.Remove(tempSlot);
			Trigger_OnInventorySlotDeleted(tempSlot);

			tempSlot = null;
		}

		onInventoryModified();
	}

	/// <summary>
	/// The count is clamped at 0 in setInventorySlotItemCount. A slot that reaches 0 is removed by
	/// onInventoryModified unless it is a weapon or in a weapon type.
	/// </summary>
	public void decrementInventorySlotCount(InventorySlot slot)
	{
		setInventorySlotItemCount(slot, slot.count - 1);
	}

	public void incrementInventorySlotCount(InventorySlot slot)
	{
		setInventorySlotItemCount(slot, slot.count + 1);
	}

	/// <summary>
	/// The dropped event fires after onInventoryModified, so the slot may already be out of the
	/// list when a listener sees it.
	/// </summary>
	public bool dropOneInventorySlot(InventorySlot slot)
	{
		if(slot.count == 0)
		{
			return false;
		}

		var tempCount = slot.count;
		decrementInventorySlotCount(slot);

		Trigger_OnInventorySlotDropped(slot, Mathf.Abs(tempCount - slot.count));

		return true;
	}

	/// <summary>
	/// The full amount is reported to listeners before the slot is removed from the list.
	/// </summary>
	public bool dropAllInventorySlot(InventorySlot slot)
	{
		if(slot.count == 0)
		{
			return false;
		}

		var tempCount = slot.count;

		slot.count = 0;

		Trigger_OnInventorySlotDropped(slot, Mathf.Abs(tempCount - slot.count));
		slots.Remove(slot);
		onInventoryModified();

		slot = null;

		return true;
	}

	/// <summary>
	/// Negative values become 0. No maxStack check is made here.
	/// </summary>
	public void setInventorySlotItemCount(InventorySlot slot, int newCount)
	{
		if(newCount < 0)
		{
			newCount = 0;
		}

		slot.count = newCount;

		onInventoryModified();
	}

	/// <summary>
	/// Only Consumable and None classes count as usable. The use event fires after the decrement
	/// and its cleanup.
	/// </summary>
	public bool useInventorySlot(InventorySlot slot)
	{
		var itemInfo = System_Items.singleton.GetItemInfo(slot.type);

		if(itemInfo == null)
		{
			return false;
		}

		if(isItemUsable(itemInfo.Class))
		{
			decrementInventorySlotCount(slot);

			Trigger_OnInventorySlotUse(slot);

			slot = null;

			return true;
		}
		else
		{
			return false;
		}
	}


	/// <summary>
	/// Tries every SlotType except None and Backpack, in enum order, and stops at the first one
	/// that accepts the item's class and has room. For example, a gun skips a weapon type that is
	/// already filled. hideNotifs suppresses both messages.
	/// </summary>
	public void equipInventorySlot(InventorySlot slot, bool hideNotifs = false)
	{
		var itemInfo = System_Items.singleton.GetItemInfo(slot.type);

		if(itemInfo == null)
		{
			return;
		}

		if(isItemEquipable(itemInfo.Class))
		{
			foreach (SlotType type in System.Enum.GetValues(typeof(SlotType)))
			{
				if(type == SlotType.None)
				{
					continue;
				}

				if(type == SlotType.Backpack)
				{
					continue;
				}


				// On success the slot is moved to the end of the list and onInventoryModified
				// runs.
				if(singleton.trySetInventorySlotType(slot, type))
				{
					Trigger_OnInventorySlotEquipped(slot);
					if(!hideNotifs)
					{
						System_UINotification.singleton.Show(itemInfo.Name + " has been equipped!");
					}
					return;
				}
			}

			if(!hideNotifs)
			{
				System_UINotification.singleton.Show("You have no place in your equipment to equip " + itemInfo.Name + "!");
			}
		}
	}

	public void unequipInventorySlot(InventorySlot slot)
	{
		var itemInfo = System_Items.singleton.GetItemInfo(slot.type);

		if(itemInfo == null)
		{
			return;
		}

		if(isItemEquipable(itemInfo.Class))
		{
			// This fails if the slot is already in Backpack or if all 64 Backpack places are
			// taken.
			if(singleton.trySetInventorySlotType(slot, SlotType.Backpack))
			{
				System_UINotification.singleton.Show(itemInfo.Name + " has been unequipped!");
			}
			else
			{
				System_UINotification.singleton.Show("Can not unequip " + itemInfo.Name);
			}
		}
	}

	/// <summary>
	/// Checks run in order: the slot holds an item, the target type accepts its class, the target
	/// differs from the current type, and the target has room for one more slot.
	/// </summary>
	public bool canInventorySlotChangeSlotTypeTo(InventorySlot slot1, SlotType newSlotType, bool withExecute = false)
	{
		if(slot1.type == ItemType.None)
		{
			return false;
		}


		var itemInfo1 = System_Items.singleton.GetItemInfo(slot1.type);

		bool slot2CanContainSlot1 = canInventorySlotTypeContainItemOfClass(newSlotType, itemInfo1.Class);

		if(!slot2CanContainSlot1)
		{
			return false;
		}

		if(slot1.slotType == newSlotType)
		{
			return false;
		}

		if(!hasSlotTypeSpaceForSlotCount(newSlotType, 1))
		{
			return false;
		}


		if(withExecute)
		{
			slot1.slotType = newSlotType;

			moveInventorySlotToListEnd(slot1);
			onInventoryModified();
		}

		return true;
	}


	public InventorySlot getInventorySlotOfSlotType(SlotType requiredSlotType)
	{
		for(int i = 0; i < slots.Count; ++i)
		{
			var slot = slots[i];

			if(slot.slotType == requiredSlotType)
			{
				return slot;
			}
		}

		return null;
	}

	public bool isItemUsable(ItemClass clas)
	{
		if(clas == ItemClass.Consumable)
		{
			return true;
		}

		if(clas == ItemClass.None)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Consumable and None count as equipable here, but equipInventorySlot still needs an equipment
	/// type that accepts the class. Consumables can only go to SlotType.Consumable, and a None
	/// class never finds a place.
	/// </summary>
	public bool isItemEquipable(ItemClass clas)
	{
		if(clas == ItemClass.Helmet)
		{
			return true;
		}

		if(clas == ItemClass.Vest)
		{
			return true;
		}

		if(clas == ItemClass.MeleeWeapon)
		{
			return true;
		}

		if(clas == ItemClass.Gun)
		{
			return true;
		}

		if(clas == ItemClass.Throwable)
		{
			return true;
		}


		if(clas == ItemClass.None)
		{
			return true;
		}

		if(clas == ItemClass.Consumable)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// None and Backpack accept every class. The three weapon types accept Gun and MeleeWeapon, and
	/// each other type accepts one class, so Ammo and Standard items stay in None or Backpack.
	/// </summary>
	public bool canInventorySlotTypeContainItemOfClass(SlotType slot, ItemClass clas)
	{
		if(slot == SlotType.None)
		{
			return true;
		}

		if(slot == SlotType.Backpack)
		{
			return true;
		}

		if(slot == SlotType.Consumable && clas == ItemClass.Consumable)
		{
			return true;
		}

		if(slot == SlotType.Head && clas == ItemClass.Helmet)
		{
			return true;
		}

		if(slot == SlotType.Chest && clas == ItemClass.Vest)
		{
			return true;
		}

		if(slot == SlotType.Weapon1 || slot == SlotType.Weapon2 || slot == SlotType.Weapon3)
		{
			if(clas == ItemClass.Gun || clas == ItemClass.MeleeWeapon)
			{
				return true;
			}
		}

		if(slot == SlotType.Throwable && clas == ItemClass.Throwable)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Weapons, and slots in weapon types, are kept even at count 0. After RemoveAt the index is
	/// stepped back so that the element shifted into place is not skipped.
	/// </summary>
	public void removeEmptySlots()
	{
		for(int i = 0; i < slots.Count; ++i)
		{
			var slot = slots[i];

            if (WeaponManager.Singleton.isWeapon(slot.type))
            {
                continue;
            }

            if (slot.slotType == SlotType.Weapon1)
            {
                continue;
            }
            if (slot.slotType == SlotType.Weapon2)
            {
                continue;
            }
            if (slot.slotType == SlotType.Weapon3)
            {
                continue;
            }

            if (slot.count == 0)
			{
				slots.RemoveAt(i);
				--i;
			}
		}
	}

	/// <summary>
	/// Cleanup runs before listeners are notified, so they never see the removed empty slots.
	/// </summary>
	public void onInventoryModified()
	{
		removeEmptySlots();
		Trigger_OnInventoryModified();
	}


	/// <summary>
	/// The two arrays are parallel, so reqCnts must be at least as long as reqTypes. Counts include
	/// equipped slots.
	/// </summary>
	public bool canBuy(ItemType[] reqTypes, int[] reqCnts)
	{
		for(int i = 0; i < reqTypes.Length; i++)
		{
			if(!hasItem(reqTypes[i], reqCnts[i]))
			{
				return false;
			}
		}

		return true;
	}

	public bool canBuy(CraftableDef b)
	{
		return canBuy(b.reqTypes, b.reqCnts);
	}




	public int getItemCount(ItemType t)
	{
		int count = 0;


		for(int i = 0; i < slots.Count; i++)
		{
			var slot = slots[i];

			if(slot.type == t)
			{
				count += slot.count;
			}
		}

		return count;
	}

	public bool hasFunds(ItemType reqType, int reqCnt)
	{
		if(getItemCount(reqType) >= reqCnt)
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// The first pass totals the stock and fails without changing anything. The second pass takes
	/// units in list order. Example: slots holding 3 and 5 Scrap with 6 requested become 0 and 2,
	/// and the emptied slot is removed afterward.
	/// </summary>
	public bool takeFunds(ItemType reqType, int reqCnt)
	{
		int howMany = 0;
		for(int i = 0; i < slots.Count; i++)
		{
			var slot = slots[i];

			if(slot.type == reqType)
			{
				howMany += slot.count;
			}
		}

		if(howMany < reqCnt)
		{
			return false;
		}

		howMany = 0;
		for(int i = 0; i < slots.Count; i++)
		{
			var it = slots[i];
			if(it.type == reqType)
			{
				while(true)
				{
					if(it.count-1 < 0)
					{
						break;
					}

					if(howMany+1 > reqCnt)
					{
						break;
					}

					howMany += 1;
					it.count -= 1;
				}

				if(howMany >= reqCnt)
				{
					break;
				}
			}
		}

		onInventoryModified();

		return true;
	}

	/// <summary>
	/// Every requirement is checked before any is taken.
	/// </summary>
	public bool takeFunds(ItemType[] reqTypes, int[] reqCnts)
	{
		for(int i = 0; i < reqTypes.Length; i++)
		{
			if(!hasFunds(reqTypes[i], reqCnts[i]))
			{
				return false;
			}
		}

		for(int i = 0; i < reqTypes.Length; i++)
		{
			takeFunds(reqTypes[i], reqCnts[i]);
		}

		return true;
	}

	public void takeFunds(CraftableDef b)
	{
		takeFunds(b.reqTypes, b.reqCnts);
	}


	public bool hasItem(ItemType t, int cnt = 1)
	{
		return hasFunds(t, cnt);
	}




	public InventorySlot findSlotWithSlotType(ItemType t, SlotType preferedSlotType = SlotType.Backpack)
	{
		for(int i = 0; i < slots.Count; i++)
		{
			var slot = slots[i];

			if(slot.type == t)
			{
				if(slot.slotType == preferedSlotType)
				{
					return slot;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Example: with maxStack 10, a slot at 8 cannot take 3, because 11 &gt; 10.
	/// </summary>
	public InventorySlot findFirstSlotWithSlotTypeThatHasRequiredSpace(ItemType t, int cnt, SlotType preferedSlotType)
	{
		ItemInfo itemInfo = System_Items.singleton.GetItemInfo(t);

		if(itemInfo == null)
		{
			return null;
		}

		for(int i = 0; i < slots.Count; i++)
		{
			var slot = slots[i];

			if(slot.type == t)
			{
				if(slot.slotType == preferedSlotType)
				{
					if(slot.count + cnt <= itemInfo.maxStack)
					{
						return slot;
					}
				}
			}
		}
		return null;
	}

    public InventorySlot findFirstSlotThatHasRequiredSpace(ItemType t, int cnt)
    {
		ItemInfo itemInfo = System_Items.singleton.GetItemInfo(t);
        
        if(itemInfo == null)
        {
            return null;
        }
        
        for(int i = 0; i < slots.Count; i++)
        {
            var f_slot = slots[i];
    
            if(f_slot.type == t)
            {
                if(f_slot.count + cnt <= itemInfo.maxStack)
                {
                    return f_slot;
                }
            }
        }
        return null;
    }

	/// <summary>
	/// Does no capacity check; addItem checks Backpack room before calling this.
	/// </summary>
	public InventorySlot createSlot(ItemType t, SlotType preferedSlotType = SlotType.Backpack)
	{
		var inventorySlot = new InventorySlot();
		inventorySlot.type = t;
		inventorySlot.slotType = preferedSlotType;
		slots.Add(inventorySlot);

		return inventorySlot;
	}

	/// <summary>
	/// Returns the 1-based position of the slot among slots of requiredSlotType, or -1 if the slot
	/// is not in the list. Each iteration writes three debug lines.
	/// </summary>
	public int getSlotInSlotTypeId(InventorySlot slot, SlotType requiredSlotType)
	{
		int num = 0;

		for(int i = 0; i < slots.Count; i++)
		{
			var f_slot = slots[i];

			if(f_slot.slotType == requiredSlotType)
			{
				++num;
			}

			Core.DebugLog(f_slot.count + " vs " + slot.count);
			Core.DebugLog(f_slot.slotType + " vs " + slot.slotType);
			Core.DebugLog(f_slot.type + " vs " + slot.type);

			if(f_slot == slot)
			{
				return num;
			}
		}

		return -1;
	}

	public int getSlotId(InventorySlot slot)
	{
		for(int i = 0; i < slots.Count; i++)
		{
			var f_slot = slots[i];

			if(f_slot == slot)
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Stackable items first go to an existing slot that can hold the whole cnt. Otherwise, and for
	/// non-stackable items, a new Backpack slot is made if there is room. Non-stackable items add
	/// the whole cnt to that one slot. Example: adding 8 Grenades (maxStack 6) with no slot
	/// available fills a new slot to 6, then a recursive call puts 2 in another.
	/// </summary>
	public bool addItem(ItemType t, int cnt = 1, bool doNotShowNotif = false, bool doNotTryAutoEquip = false)
	{
		if(cnt == 0)
		{
			return false;
		}

		if(t == ItemType.None)
		{
			return false;
		}

		var itemInfo = System_Items.singleton.GetItemInfo(t);

		if(itemInfo == null)
		{
			Core.DebugLog("System_Inventory::AddItem: item " + t.ToString() + " has no item info!");
			return false;
		}


		InventorySlot slot = null;


		bool createNewInventorySlot = false;

		if(!itemInfo.isNonStackable)
		{
            slot = findFirstSlotThatHasRequiredSpace(t, cnt);

			if(slot == null)
			{
				createNewInventorySlot = true;
			}
		}
		else if(itemInfo.isNonStackable)
		{
			createNewInventorySlot = true;
		}

		if(createNewInventorySlot)
		{
			bool canSlotContain = canInventorySlotTypeContainItemOfClass(SlotType.Backpack, itemInfo.Class);

			if(!canSlotContain)
			{
				return false;
			}

			bool hasSpace = hasSlotTypeSpaceForSlotCount(SlotType.Backpack, 1);

			if(!hasSpace)
			{
				return false;
			}

			slot = createSlot(t);
		}

		if(slot == null)
		{
			createNewInventorySlot = true;
		}

		if(!itemInfo.isNonStackable)
		{
			// Stacks one unit at a time; whatever overflows maxStack is added by a recursive call
			// that may create further slots. If that fails, this new slot is taken back and
			// nothing is added.
			for(int i = cnt; i > 0; )
			{
				if(slot.count + 1 <= itemInfo.maxStack)
				{
					slot.count += 1;
					i -= 1;
				}
				else
				{
					if(!addItem(t, i, false, false))
					{
						deleteIventorySlot(slot);
						return false;
					}
					break;
				}
			}
		}
		else
		{
			slot.count += cnt;
		}

		// The recursive overflow calls also try auto-equip on the slots they create.
		onInventoryModified();

		// doNotShowNotif is not read here; equipping is tried with notifications hidden.
		if(!doNotTryAutoEquip)
			equipInventorySlot(slot, true);

		return true;
	}
    #endregion
}
