using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Crafting window: the recipes of System_Crafting in a dropdown, each with what it costs; the
/// craft button crafts the chosen one.
/// </summary>
public class UI_Crafting : MonoBehaviour
{
	public GameObject window;
	public Dropdown dropdown_recipes;

	public bool isVisible
	{
		get
		{
			return this.window.active;
		}
	}

	private void Awake()
	{
		System_UIItems.singleton.ui_crafting = this;
		this.Hide();
	}

	/// <summary>
	/// One option per recipe, in the order of System_Crafting.defs, e.g. "Barbute Helmet: 4 Scrap
	/// 2 Plank".
	/// </summary>
	public void Show()
	{
		List<CraftableDef> defs = System_Crafting.singleton.defs;
		this.dropdown_recipes.options.Clear();
		for (int i = 0; i < defs.Count; i++)
		{
			string text = System_Items.singleton.GetItemInfo(defs[i].createdType).Name + ":";
			for (int k = 0; k < defs[i].reqTypes.Length; k++)
			{
				text += " " + defs[i].reqCnts[k] + " " + System_Items.singleton.GetItemInfo(defs[i].reqTypes[k]).Name;
			}
			this.dropdown_recipes.options.Add(new Dropdown.OptionData(text));
		}
		this.window.SetActive(true);
	}

	public void Craft()
	{
		System_Crafting.singleton.CraftItem(System_Crafting.singleton.defs[this.dropdown_recipes.value].createdType);
	}

	public void Hide()
	{
		this.window.SetActive(false);
	}
}
