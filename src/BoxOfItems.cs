using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A box of items (a landed airdrop); Use opens the trade window on its items.
/// </summary>
public class BoxOfItems : MonoBehaviour, Interactionable, IUITrader
{
	public bool cameFromAirDrop = false;
	public int netBoxID;

	public List<InventorySlot> slots = new List<InventorySlot>();

	/// <summary>
	/// An airdrop brings a gun with ammo, a helmet, a vest and a first aid kit.
	/// </summary>
	void Start()
	{
		if (cameFromAirDrop)
		{
			Weapon gun = WeaponManager.Singleton.getWeaponDefForId(WeaponManager.Singleton.getRandomGunId());
			addSlot(gun.itemType, gun.maxClip);
			addSlot(gun.ammoType, gun.maxClip * 2);
			addSlot(ItemManager.getRandomHelmetType(), 1);
			addSlot(ItemType.Vest1, 1);
			addSlot(ItemType.FirstAidKit, 1);
		}

		if (System_Interaction.singleton != null)
		{
			System_Interaction.singleton.RegisterInteraction(this);
		}
	}

	void OnDestroy()
	{
		if (System_Interaction.singleton != null)
		{
			System_Interaction.singleton.UnregisterInteraction(this);
		}
	}

	void addSlot(ItemType t, int count)
	{
		InventorySlot s = new InventorySlot();
		s.type = t;
		s.count = count;
		s.slotType = SlotType.None;
		slots.Add(s);
	}

	public List<InventorySlot> GetTraderSlots()
	{
		return slots;
	}

	public GameObject GetTarget()
	{
		return gameObject;
	}

	public Vector3 GetInteractionablePosition()
	{
		return transform.position;
	}

	public string GetHint()
	{
		return "open box";
	}

	public bool GetState()
	{
		return true;
	}

	public InteractionIconType GetInteractionIcoType()
	{
		if (cameFromAirDrop) return InteractionIconType.Airdrop;
		return InteractionIconType.Chest;
	}

	public void OnLocalPlayerInteraction()
	{
		System_UIItems.singleton.ShowTrading(this);
	}
}
