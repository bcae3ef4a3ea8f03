/*
 * Game-group system that, on load, stores itself as the static singleton and loads the item UI
 * scene additively; unload removes that scene and clears the singleton. In between, its methods
 * pass show, hide and refresh requests to the inventory, crafting and trade panels, each doing
 * nothing while its panel field is null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class System_UIItems : ISystem {

	
	public static SystemGroup __group = SystemGroup.Game;
	#region Systems

	public static System_UIItems singleton;

	/// <summary>
	/// These fields start null, so the calls below do nothing until the fields are assigned.
	/// </summary>
	public UI_Inventory ui_inventory;
	public UI_Crafting ui_crafting;
	public UI_Trade ui_trade;
	#endregion

	#region Implementation of ISystem

	public override void Load()
	{
		base.Load();

		singleton = this;

        
        // Additive UIItem scene
		SceneManager.LoadScene("Additive_UIItems", LoadSceneMode.Additive);
	}

	public void ShowInventory()
	{
		if(ui_inventory != null)
			ui_inventory.Show();

	}

	public void HideInventory()
	{
		if(ui_inventory != null)
			ui_inventory.Hide();

	}

	public void ShowCrafting()
	{
		if(ui_crafting != null)
			ui_crafting.Show();

	}

	public void HideCrafting()
	{
		if(ui_crafting != null)
			ui_crafting.Hide();

	}

	public void ShowTrading(IUITrader trader)
	{
		if(ui_trade != null)
			ui_trade.Show(trader, TradeMode.Both);

	}


	public void RefreshTradingTraderItems()
	{
		if(ui_trade != null)
			ui_trade.UpdateTraderItems();

	}

	public void HideTrading()
	{
		if(ui_trade != null)
			ui_trade.Hide();

	}

	public override void Unload()
	{
		base.Unload();

		SceneManager.UnloadScene("Additive_UIItems");
   
		singleton = null;

	}

	#endregion
}
