/*
 * Keeps a list of crafting recipes and turns inventory materials into crafted items. Load fills
 * the recipe list and publishes the singleton, so it has to run before CanCraft or CraftItem. Both
 * of those look a recipe up by its product type, then ask System_Inventory whether the materials
 * are there.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One recipe, where reqTypes and reqCnts are parallel arrays: reqCnts[i] is the amount needed of
/// reqTypes[i].
/// </summary>
public class CraftableDef
{
	public ItemType createdType;
	public ItemType[] reqTypes;
	public int[] reqCnts;
}

public class System_Crafting : ISystem
{
	public static System_Crafting singleton;

	public List<CraftableDef> defs = new List<CraftableDef>();

	public System_Crafting()
	{

	}

	/// <summary>
	/// Returns true only when a recipe exists and the inventory reports enough materials for it;
	/// nothing is changed.
	/// </summary>
	public bool CanCraft(ItemType t)
	{
		CraftableDef d = FindDefForItem(t);
		if (d == null)
		{
			return false;
		}

		if (!System_Inventory.singleton.canBuy(d))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Linear search that returns the first recipe whose product matches, or null when none does.
	/// </summary>
	public CraftableDef FindDefForItem(ItemType t)
	{
		int num = defs.Count;
		for (int i = 0; i < num; i++)
		{
			if (defs[i].createdType == t)
			{
				return defs[i];
			}
		}
		return null;
	}

	public override void Load()
	{
		singleton = this;
		// Six helmet recipes are registered, each costing 4 Scrap and 2 Plank.
		CraftableDef d = new CraftableDef();
		d.createdType = ItemType.Helmet_Barbute;
		d.reqTypes = new ItemType[]
		{
			ItemType.Scrap,
			ItemType.Plank
		};
		d.reqCnts = new int[]
		{
			4,2
		};
		defs.Add(d);

		CraftableDef d2 = new CraftableDef();
		d2.createdType = ItemType.Helmet_Bust;
		d2.reqTypes = new ItemType[]
		{
			ItemType.Scrap,
			ItemType.Plank
		};
		d2.reqCnts = new int[]
		{
			4,2
		};
		defs.Add(d2);

		CraftableDef d3 = new CraftableDef();
		d3.createdType = ItemType.Helmet_M88;
		d3.reqTypes = new ItemType[]
		{
			ItemType.Scrap,
			ItemType.Plank
		};
		d3.reqCnts = new int[]
		{
			4,2
		};
		defs.Add(d3);

		CraftableDef d4 = new CraftableDef();
		d4.createdType = ItemType.Helmet_rx7gp;
		d4.reqTypes = new ItemType[]
		{
			ItemType.Scrap,
			ItemType.Plank
		};
		d4.reqCnts = new int[]
		{
			4, 2
		};
		defs.Add(d4);

		CraftableDef d5 = new CraftableDef();
		d5.createdType = ItemType.Helmet_Spartan;
		d5.reqTypes = new ItemType[]
		{
			ItemType.Scrap,
			ItemType.Plank
		};
		d5.reqCnts = new int[]
		{
		4, 2
		};
		defs.Add(d5);


		CraftableDef d6 = new CraftableDef();
		d6.createdType = ItemType.Helmet_Stanhelm;
		d6.reqTypes = new ItemType[]
		{
			ItemType.Scrap,
			ItemType.Plank
		};
		d6.reqCnts = new int[]
		{
		4, 2
		};
		defs.Add(d6);

	}

	/// <summary>
	/// Unlike CanCraft, each failure shows a notification. On success the materials are taken
	/// before one crafted item is added.
	/// </summary>
	public bool CraftItem(ItemType t)
	{
		CraftableDef d = FindDefForItem(t);
		if (d == null)
		{
			System_UINotification.singleton.Show(t.ToString() + " is not craftable.");
			return false;
		}

		if (!System_Inventory.singleton.canBuy(d))
		{
			System_UINotification.singleton.Show("Don't have required");
			return false;
		}

		System_Inventory.singleton.takeFunds(d);
		System_Inventory.singleton.addItem(d.createdType, 1, false, false);
		
		System_UINotification.singleton.Show("Successfully crafted " + Helpers.FixSpacesInStr(d.createdType.ToString()) + ". You can find it in your Inventory.");
		return true;
	}
}
