/*
 * Exercises the item windows of an offline match (inventory, crafting and trade) through clicks on
 * their rows and menu entries, and checks System_Inventory's rules for slot types, stacking,
 * taking funds and removing slots directly, plus the water's placement and colour. StartMatch
 * brings up the match with its bot disabled and moved far off. Row finds the UI_ItemBox showing a
 * slot, Act clicks that row and then the named ItemMenu entry, and Inv is a shortcut to the
 * inventory singleton.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static GameFixture;

[Collection("Game")]
public class WindowsTests
{
	/// <summary>
	/// An offline match with one bot, held far away so nothing interferes, the free-gun offer
	/// refused (empty inventory).
	/// </summary>
	internal static Character StartMatch()
	{
		PlayOffline(0, 1);
		EngineLoop.Run(30);
		foreach (CharacterAI ai in Object.FindObjectsOfType<CharacterAI>())
		{
			ai.enabled = false;
			ai.GetComponent<CharacterInput>().forwardMove = 0;
			ai.transform.position = new Vector3(900f, 0f, 900f);
		}
		return PlayerCharacter.Singleton.ch;
	}

	static UI_ItemBox Row(InventorySlot slot)
	{
		// First throws when no shown row holds the slot.
		return Object.FindObjectsOfType<UI_ItemBox>().First(b => b.slot == slot);
	}

	static void Act(InventorySlot slot, string action)
	{
		Exec("click " + Row(slot).name + " OnClick");
		Exec("click ItemMenu_" + action + " OnClicked");
	}

	static System_Inventory Inv
	{
		get { return System_Inventory.singleton; }
	}

	[Fact]
	public void InventoryWindowShowsTheSlotsAndItsMenuUsesEquipsDropsAndSwaps()
	{
		Character me = StartMatch();
		// Z fills the inventory; the crafting test shows it gives 100 Scrap and 100 Plank.
		Press("Z");
		Inv.addItem(ItemType.Bandage, 2);
		Inv.addItem(ItemType.Helmet_M88);
		Press("I");

		Assert.True(System_UIItems.singleton.ui_inventory.isVisible);
		EngineLoop.Run(1);
		Assert.True(System_HUD.singleton.uiHud.areHidablesHided);
		// Twelve rows: Scrap and Plank in five stacks of 20 each, the bandages and the helmet.
		Assert.Equal(12, Object.FindObjectsOfType<UI_ItemBox>().Length);
		UI_ItemBox first = Row(Inv.slots[0]);
		Assert.Equal("InventoryList0", first.name);
		Assert.Equal(new[] { "Scrap", "20", "Backpack" }, new[] { first.txt_name.text, first.txt_count.text, first.txt_slotType.text });

		InventorySlot scrap = Inv.slots[0];
		Act(scrap, "drop_one");
		// Dropping one lowers the stack from 20 to 19 and leaves a pickup of 1.
		Assert.Equal("19", Row(scrap).txt_count.text);
		Assert.Single(Object.FindObjectsOfType<ItemPickup>(), p => p.bDroppedByPlayer && p.itemType == ItemType.Scrap && p.count == 1);
		Act(scrap, "drop_all");
		Assert.DoesNotContain(scrap, Inv.slots);
		// Dropping the whole stack removes its slot and its row.
		Assert.Equal(11, Object.FindObjectsOfType<UI_ItemBox>().Length);
		Assert.Single(Object.FindObjectsOfType<ItemPickup>(), p => p.bDroppedByPlayer && p.count == 19);

		me.health = 50;
		InventorySlot bandage = Inv.findSlotWithSlotType(ItemType.Bandage, SlotType.Consumable);
		Act(bandage, "use");
		Assert.Equal(1, bandage.count);
		// Using a bandage spends one of the two and heals the player.
		Assert.True(me.health > 50);

		InventorySlot helmet = Inv.getInventorySlotOfSlotType(SlotType.Head);
		Act(helmet, "unequip");
		Assert.Equal("Backpack", Row(helmet).txt_slotType.text);
		Act(helmet, "equip");
		// Unequipping moves the helmet to the backpack, and equipping puts it back on the head.
		Assert.Equal("Head", Row(helmet).txt_slotType.text);

		InventorySlot a = Inv.slots[0];
		InventorySlot b = Inv.slots.First(s => s.type == ItemType.Plank);
		Act(a, "swap");
		Act(b, "swap");
		Assert.Equal(ItemType.Plank, a.type);
		// Swapping takes two steps: one on each slot.
		Assert.Equal(ItemType.Scrap, b.type);

		Exec("click Inventory Hide");
		Assert.False(System_UIItems.singleton.ui_inventory.isVisible);
		// Closing the inventory shows the HUD elements it hid.
		Assert.False(System_HUD.singleton.uiHud.areHidablesHided);
	}

	[Fact]
	public void CraftingWindowCraftsAHelmetFromScrapAndPlankOrSaysWhatIsMissing()
	{
		StartMatch();
		Press("N");
		Assert.True(System_UIItems.singleton.ui_crafting.isVisible);
		Assert.Equal(6, System_UIItems.singleton.ui_crafting.dropdown_recipes.options.Count);
		// Option 1 is the first recipe and names its cost.
		Assert.Equal("Bust Helmet: 4 Scrap 2 Plank", System_UIItems.singleton.ui_crafting.dropdown_recipes.options[1].text);

		Exec("set CraftRecipes 1");
		Exec("click Crafting Craft");
		Assert.Contains("Don't have required", Exec("show"));
		// With an empty inventory, crafting fails and adds nothing.
		Assert.Empty(Inv.slots);

		Press("Z");
		Exec("click Crafting Craft");
		Assert.Contains("Successfully crafted", Exec("show"));
		Assert.Equal(96, Inv.getItemCount(ItemType.Scrap));
		Assert.Equal(98, Inv.getItemCount(ItemType.Plank));
		// Crafting spends 4 Scrap and 2 Plank of the 100 each and equips the helmet it makes.
		Assert.Equal(ItemType.Helmet_Bust, Inv.getInventorySlotOfSlotType(SlotType.Head).type);
	}

	[Fact]
	public void UseOnABoxOpensTheTradeWindowAndItemsMoveBothWays()
	{
		Character me = StartMatch();
		// The map's random items may lie nearer than the box and take the hint.
		foreach (ItemPickup pickup in Object.FindObjectsOfType<ItemPickup>())
		{
			Object.Destroy(pickup.gameObject);
		}
		GameObject go = new GameObject("Box");
		go.transform.position = me.transform.position + new Vector3(0f, 0.5f, 2f);
		go.AddComponent<BoxCollider>();
		BoxOfItems box = go.AddComponent<BoxOfItems>();
		// Marked as coming from an air drop; the box's contents come from the box itself.
		box.cameFromAirDrop = true;
		EngineLoop.Run(2);
		// Two frames let the interaction hint pick up the box.
		Assert.Contains("TO OPEN BOX", Exec("show"));

		Press("Tab");
		Assert.True(System_UIItems.singleton.ui_trade.isVisible);
		InventorySlot gun = box.slots[0];
		Assert.Equal(System_Items.singleton.GetItemInfo(gun.type).Name, GameObject.Find("TraderList0").GetComponent<UI_ItemBox>().txt_name.text);

		Exec("click TraderList0 OnClick");
		// Taking the first item leaves 4 of the box's 5 slots, and the list shrinks to match.
		Assert.Equal(4, box.slots.Count);
		Assert.Equal(gun.count, Inv.getItemCount(gun.type));
		Assert.Null(GameObject.Find("TraderList4"));

		Exec("click TradeInventoryList0 OnClick");
		Assert.Empty(Inv.slots);
		Assert.Equal(5, box.slots.Count);
		// Giving the gun back puts it in the box's fifth slot.
		Assert.Equal(gun.type, GameObject.Find("TraderList4").GetComponent<UI_ItemBox>().slot.type);
	}

	[Fact]
	public void WaterFollowsTheCameraAndTheQualitySettingAndDaytimeColoursIt()
	{
		StartMatch();
		Water_Manager water = System_Water.singleton.waterManager;
		Assert.True(water.water_simply.activeSelf);
		Assert.False(water.water_pro.activeSelf);
		Vector3 cam = Camera.main.transform.position;
		Assert.Equal(new Vector3(cam.x, 8f, cam.z), water.water_simply.transform.position);
		// The water is scaled to 1.4 times the camera's far clip, to three decimal places.
		Assert.Equal(1.4f * AutoCameraUpdater.getCameraFarClip(), water.water_simply.transform.localScale.x, 3);
		Assert.NotEqual(new Vector4(0f, 0f, 0f, 0f), water.water_simply.GetComponent<MeshRenderer>().sharedMaterial.GetVector("_WaveOffset"));

		Daytime daytime = Object.FindObjectOfType<Daytime>();
		Material mat = water.water_simply.GetComponent<MeshRenderer>().material;
		Assert.Equal(daytime.MidDayWaterCol.b, mat.GetColor("_horizonColor").b, 3);
		daytime.time = 22f;
		EngineLoop.Run(1);
		// At hour 22 the horizon colour becomes the night water colour.
		Assert.Equal(daytime.NightWaterCol.b, mat.GetColor("_horizonColor").b, 3);

		System_Settings.singleton.SetInt("water_quality", 0);
		EngineLoop.Run(1);
		Assert.True(water.water_pro.activeSelf);
		Assert.False(water.water_simply.activeSelf);
		cam = Camera.main.transform.position;
		// Quality 0 switches to the pro water, which also follows the camera at height 8.
		Assert.Equal(new Vector3(cam.x, 8f, cam.z), water.water_pro.transform.position);

		// A saved quality that is neither 0 nor 1 gives the simple water when the match starts.
		System_Settings.singleton.SetInt("water_quality", 2);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Play");
		EngineLoop.Run(5);
		Assert.True(System_Water.singleton.waterManager.water_simply.activeSelf);
	}

	[Fact]
	public void SlotTypesTakeOnlyTheirItemClassesBothWaysOfASwap()
	{
		StartMatch();
		Assert.True(Inv.canInventorySlotTypeContainItemOfClass(SlotType.Backpack, ItemClass.Vest));
		Assert.True(Inv.canInventorySlotTypeContainItemOfClass(SlotType.Weapon2, ItemClass.MeleeWeapon));
		Assert.False(Inv.canInventorySlotTypeContainItemOfClass(SlotType.Head, ItemClass.Vest));
		// A backpack slot holds any class, while equipment slots hold only their own classes.
		Assert.False(Inv.canInventorySlotTypeContainItemOfClass(SlotType.Weapon1, ItemClass.Throwable));

		Inv.addItem(ItemType.Helmet_M88);
		Inv.addItem(ItemType.Vest1);
		Inv.addItem(ItemType.Plank, 3);
		InventorySlot helmet = Inv.getInventorySlotOfSlotType(SlotType.Head);
		InventorySlot vest = Inv.getInventorySlotOfSlotType(SlotType.Chest);
		InventorySlot plank = Inv.findSlotWithSlotType(ItemType.Plank);
		// Helmet and vest can't change places, and a plank can't enter the head slot.
		Assert.False(Inv.trySwapInventorySlots(helmet, vest));
		Assert.False(Inv.trySwapInventorySlots(plank, helmet));
		Inv.unequipInventorySlot(vest);
		Assert.True(Inv.trySwapInventorySlots(vest, plank));
		Assert.Equal(ItemType.Plank, vest.type);
		// The slot keeps its backpack type and takes the plank.
		Assert.Equal(SlotType.Backpack, vest.slotType);
	}

	[Fact]
	public void StacksGoWhereTheWholeCountFitsAndOverflowIntoNewSlotsUpToTheBackpacksSixtyFour()
	{
		StartMatch();
		Inv.addItem(ItemType.Scrap, 45);
		// 45 Scrap fill stacks of 20, 20 and 5.
		Assert.Equal(new[] { 20, 20, 5 }, Inv.slots.Select(s => s.count).ToArray());
		Inv.addItem(ItemType.Scrap, 10);
		Inv.addItem(ItemType.Scrap, 10);
		// The first 10 fit into the stack of 5 (15); the second 10 does not fit whole in that
		// stack, so it opens a fourth slot.
		Assert.Equal(new[] { 20, 20, 15, 10 }, Inv.slots.Select(s => s.count).ToArray());

		for (int i = 4; i < 63; i++)
		{
			// Fills slots 5 to 63 with Plank, leaving one of 64 free.
			Assert.True(Inv.addItem(ItemType.Plank, 20));
		}
		// 45 more Scrap need three new slots and one is free: nothing is added.
		Assert.False(Inv.addItem(ItemType.Scrap, 45));
		// 20 + 20 + 15 + 10 = 65 Scrap, unchanged.
		Assert.Equal(65, Inv.getItemCount(ItemType.Scrap));
		Assert.True(Inv.addItem(ItemType.Plank, 20));
		Assert.Equal(64, Inv.getInventorySlotCountWithSlotType(SlotType.Backpack));
		// With the backpack full, the vest is refused.
		Assert.False(Inv.addItem(ItemType.Vest1));
		Assert.True(Inv.addItem(ItemType.Scrap, 5));
		// 5 Scrap fit whole into the stack of 15; 11 fit in no stack and there is no free slot.
		Assert.False(Inv.addItem(ItemType.Scrap, 11));
		Assert.Equal(64, Inv.slots.Count);
	}

	[Fact]
	public void TakeFundsTakesAcrossSlotsAndEmptiedSlotsGoExceptWeapons()
	{
		StartMatch();
		Inv.createSlot(ItemType.Scrap).count = 3;
		Inv.createSlot(ItemType.Scrap).count = 5;
		Assert.False(Inv.takeFunds(ItemType.Scrap, 9));
		// Asking for 9 of 8 takes nothing.
		Assert.Equal(8, Inv.getItemCount(ItemType.Scrap));
		Assert.True(Inv.takeFunds(ItemType.Scrap, 4));
		// Taking 4 empties the stack of 3 first, removing its slot, and takes 1 from the stack of
		// 5.
		Assert.Equal(new[] { 4 }, Inv.slots.Select(s => s.count).ToArray());

		Inv.addItem(ItemType.WP_Ak47, 1);
		InventorySlot gun = Inv.findSlotWithSlotType(ItemType.WP_Ak47, SlotType.Weapon1);
		Inv.decrementInventorySlotCount(gun);
		// A weapon slot stays even when its count is decreased.
		Assert.Contains(gun, Inv.slots);
		Inv.addItem(ItemType.Bandage, 1);
		InventorySlot bandage = Inv.findSlotWithSlotType(ItemType.Bandage, SlotType.Consumable);
		Inv.useInventorySlot(bandage);
		// A bandage used down to zero loses its slot.
		Assert.DoesNotContain(bandage, Inv.slots);
	}
}
