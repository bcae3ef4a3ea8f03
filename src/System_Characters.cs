using UnityEngine;

/// <summary>
/// The local player's active weapon slot, weapon buttons, reload and consumables, and the character
/// events that IListener_Character listeners hear.
/// </summary>
public class System_Characters : ISystem, IListener_Inventory
{
	public static SystemGroup __group = SystemGroup.Game;

	public static EventHandlers<IListener_Character> eventHandlers = new EventHandlers<IListener_Character>();

	/// <summary>
	/// The weapon buttons step through these; Fists is the empty hand.
	/// </summary>
	static SlotType[] weaponSlots = { SlotType.Fists, SlotType.Weapon1, SlotType.Weapon2, SlotType.Weapon3 };

	static SlotType activeSlotType = SlotType.Fists;

	public override void Load()
	{
		base.Load();
		activeSlotType = SlotType.Fists;
		System_Inventory.eventHandlers.AddHandler(this);
	}

	public override void Unload()
	{
		base.Unload();
		System_Inventory.eventHandlers.RemoveHandler(this);
	}

	#region EVENTS

	public static void Trigger_OnLocalPlayerBecameSpectator()
	{
		for (int i = 0; i < eventHandlers.Count; i++)
		{
			eventHandlers[i].OnLocalPlayerBecameSpectator();
		}
	}

	public static void Trigger_OnLocalPlayerDamage(Vector3 pos, DamageSource damageSource)
	{
		for (int i = 0; i < eventHandlers.Count; i++)
		{
			eventHandlers[i].OnLocalPlayerDamage(pos, damageSource);
		}
	}

	public static void Trigger_OnPlayerDeath(string nicknameVictim, string nicknameAttacker, ItemType weapon)
	{
		for (int i = 0; i < eventHandlers.Count; i++)
		{
			eventHandlers[i].OnPlayerDeath(nicknameVictim, nicknameAttacker, weapon);
		}
	}

	public static void Trigger_OnPlayerSpawn(PlayerCharacter character)
	{
		for (int i = 0; i < eventHandlers.Count; i++)
		{
			eventHandlers[i].OnPlayerSpawn(character);
		}
	}

	public static void Trigger_OnLocalPlayerFire(SlotType slot)
	{
		for (int i = 0; i < eventHandlers.Count; i++)
		{
			eventHandlers[i].OnLocalPlayerFire(slot);
		}
	}

	public static void Trigger_OnLocalPlayerChangedActiveWeapon(SlotType slot)
	{
		for (int i = 0; i < eventHandlers.Count; i++)
		{
			eventHandlers[i].OnLocalPlayerChangedActiveWeapon(slot);
		}
	}

	#endregion

	/// <summary>
	/// The active weapon slot, or Fists when it holds nothing (e.g. its weapon was dropped).
	/// </summary>
	public static SlotType getActiveSlotType()
	{
		if (activeSlotType == SlotType.Fists) return SlotType.Fists;
		if (System_Inventory.singleton == null) return SlotType.Fists;
		if (System_Inventory.singleton.getInventorySlotOfSlotType(activeSlotType) == null) return SlotType.Fists;
		return activeSlotType;
	}

	public static void onPlayerSpawn(PlayerCharacter pc)
	{
		activeSlotType = SlotType.Fists;
		Trigger_OnPlayerSpawn(pc);
	}

	public static void onNextWeaponButton()
	{
		stepActiveWeapon(1);
	}

	public static void onPrevWeaponButton()
	{
		stepActiveWeapon(-1);
	}

	/// <summary>
	/// Moves to the next weapon slot that holds an item (Fists always counts) and has the player
	/// take that weapon in hand.
	/// </summary>
	static void stepActiveWeapon(int dir)
	{
		if (PlayerCharacter.Singleton == null) return;

		int cur = System.Array.IndexOf(weaponSlots, getActiveSlotType());
		InventorySlot slot = null;
		for (int i = 1; i <= weaponSlots.Length; i++)
		{
			int n = ((cur + dir * i) % weaponSlots.Length + weaponSlots.Length) % weaponSlots.Length;
			activeSlotType = weaponSlots[n];
			if (activeSlotType == SlotType.Fists) break;

			slot = System_Inventory.singleton.getInventorySlotOfSlotType(activeSlotType);
			if (slot != null) break;
		}

		ItemType t = ItemType.None;
		if (activeSlotType != SlotType.Fists) t = slot.type;

		PlayerCharacter.Singleton.onActiveItemChange(t);
		Trigger_OnLocalPlayerChangedActiveWeapon(activeSlotType);
	}

	public static void onReloadRequestButton()
	{
		if (PlayerCharacter.Singleton == null) return;
		PlayerCharacter.Singleton.requestReload();
	}

	/// <summary>
	/// Uses one item of the Consumable slot; OnInventorySlotUse then heals.
	/// </summary>
	public static void useConsumable()
	{
		if (PlayerCharacter.Singleton == null || !PlayerCharacter.Singleton.ch.isAlive()) return;

		InventorySlot slot = System_Inventory.singleton.getInventorySlotOfSlotType(SlotType.Consumable);
		if (slot == null) return;

		System_Inventory.singleton.useInventorySlot(slot);
	}

	/// <summary>
	/// A used consumable heals the local player, from the inventory window too.
	/// </summary>
	public void OnInventorySlotUse(InventorySlot slot)
	{
		if (PlayerCharacter.Singleton == null) return;
		Character ch = PlayerCharacter.Singleton.ch;
		if (!ch.isAlive()) return;

		switch (slot.type)
		{
			case ItemType.Bandage: ch.addHealth(15); break;
			case ItemType.FirstAidKit: ch.addHealth(75); break;
			case ItemType.Pills: ch.addHealth(20); ch.addStamina(5); break;
			case ItemType.Adrenaline: ch.addHealth(50); ch.addStamina(10); break;
			case ItemType.BottleOfWater: ch.addHealth(10); ch.addStamina(5); break;
			case ItemType.EnergyDrink: ch.addHealth(10); ch.addStamina(10); break;
			case ItemType.ColaDrink: ch.addHealth(10); ch.addStamina(5); break;
			case ItemType.Potato: ch.addHealth(10); break;
			case ItemType.Fish: ch.addHealth(10); break;
		}
	}

	public void OnInventoryModified()
	{
	}

	public void OnInventorySlotDropped(InventorySlot slot, int droppedAmount)
	{
	}

	public void OnInventorySlotDeleted(InventorySlot slot)
	{
	}

	public void OnInventorySlotEquipped(InventorySlot slot)
	{
	}
}
