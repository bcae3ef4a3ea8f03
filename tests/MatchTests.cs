/*
 * Runs offline matches through the host: each test boots fresh data, starts the Play scene, steps
 * frames with EngineLoop and reads the screen through the show command. StartMatch clears the
 * map's random pickups and moves the player to a known spot. Tests then freeze bots far away so
 * only the bot under test acts. ArmWithG36, Fire and Slot cover arming, shooting and inventory
 * lookups, and the damage, kill and reload numbers below follow from a G36 shot taking 18 health.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static GameFixture;

/// <summary>
/// The offline match (scene "Play") through the host: start, pick-ups, consumables, airdrops,
/// doors, the zone, bots, death and the round's end; then the rules they rest on.
/// </summary>
[Collection("Game")]
public class MatchTests
{
	/// <summary>
	/// Values written to Scene_Play.prefs_singleplayer_gamemode_id to choose the mode.
	/// </summary>
	const int DeathMatch = 0, AllVsPlayer = 1, TeamDeathMatch = 2;

	/// <summary>
	/// Starts an offline match as the play dialog does, closes the free-gun offer and lets
	/// everyone land. The map's random items are taken away; the player stands at (500, 0, 500)
	/// looking along +z.
	/// </summary>
	static Character StartMatch(int mode, int bots)
	{
		PlayOffline(mode, bots);
		EngineLoop.Run(40);
		// A snapshot is iterated, so changes to netItems while the objects are destroyed do not
		// disturb the loop.
		foreach (ItemPickup p in ItemPickup.netItems.ToArray())
		{
			Object.Destroy(p.gameObject);
		}
		Character me = PlayerCharacter.Singleton.ch;
		me.transform.position = new Vector3(500f, 0f, 500f);
		EngineLoop.Run(2);
		return me;
	}

	/// <summary>
	/// Gives the player a G36 and takes it in hand with the next-weapon key.
	/// </summary>
	static void ArmWithG36()
	{
		System_Inventory.singleton.addItem(ItemType.WP_G36, 30);
		Press("E");
		// Forty frames give the weapon switch time to finish before its name is checked.
		EngineLoop.Run(40);
		Assert.Equal("G36", PlayerCharacter.Singleton.ch.getWeaponName());
	}

	/// <summary>
	/// Holds the shoot button for the given frames; Fire(1) fires one G36 shot in the kill test.
	/// </summary>
	static void Fire(int frames)
	{
		Exec("pointer Touch_buttonShoot down");
		EngineLoop.Run(frames);
		Exec("pointer Touch_buttonShoot up");
	}

	static InventorySlot Slot(ItemType t)
	{
		// Gives null when no slot holds that type, which the reload test uses to see that the ammo
		// slot is gone.
		return System_Inventory.singleton.slots.Find(s => s.type == t);
	}

	[Fact]
	public void J10_MatchStartsWithPlayerBotsItemsAndHud()
	{
		// Starts by hand instead of through PlayOffline, so the free-gun dialog can be seen while
		// time is paused.
		GameFixture.Boot();
		Scene_Play.prefs_singleplayer_gamemode_id = TeamDeathMatch;
		Scene_Play.prefs_singleplayer_num_opponents = 5;
		SceneManager.LoadScene("Play");
		EngineLoop.Run(5);
		Assert.True(GameObject.Find("Dialog_FreeGun") != null);
		Assert.Equal(0f, Time.timeScale);
		Exec("click Dialog_FreeGun Response_No");
		EngineLoop.Run(40);

		Character me = PlayerCharacter.Singleton.ch;
		Assert.True(me.bLocalPlayer);
		// The player plus five bots, each with its own parachute.
		Assert.Equal(6, Character.chars.Count);
		Assert.Equal(Character.chars.Count, Object.FindObjectsOfType<ParachuteFallWithoutPlayer>().Length);
		bool atSpawnPoint = false;
		foreach (Transform p in Object.FindObjectOfType<RespawnZone>().transform)
		{
			// Only x and z are compared, so the height after landing does not matter.
			atSpawnPoint |= Mathf.Abs(p.position.x - me.transform.position.x) < 0.01f && Mathf.Abs(p.position.z - me.transform.position.z) < 0.01f;
		}
		Assert.True(atSpawnPoint);

		// Blues are counted over all characters, player included, while reds are counted over bots
		// only.
		Assert.Equal(4, Bots().FindAll(b => b.team == AITeam.Reds).Count);
		Assert.Equal(2, Character.chars.FindAll(b => b.team == AITeam.Blues).Count);
		foreach (Character b in Bots())
		{
			CharacterClothVariation shirt = b.GetComponent<CharacterClothes>().shirts.Find(s => s.gameObject.activeSelf);
			Assert.Equal(b.team == AITeam.Reds ? Color.red : Color.blue, shirt.GetComponentInChildren<Renderer>().material.color);
		}

		Assert.InRange(ItemPickup.netItems.Count, 30, 59);
		string show = Exec("show");
		Assert.Contains("THIS IS TEAM GAME! KILL THE PLAYERS FROM THE OPPOSITE TEAM!", show);
		Assert.Contains("Alive: 6/6", show);
	}

	[Fact]
	public void J13_UseOnAnItemPicksItUpAndEquipsIt()
	{
		Character me = StartMatch(DeathMatch, 1);
		Freeze(Bots()[0], new Vector3(500f, 0f, 700f));
		// The gun lies a metre and a half ahead of the player, with pickup id 999 so its removal
		// can be checked afterwards.
		ItemManager.Singleton.instantiateItemPickupAndSetupPhysics(ItemType.WP_G36, new Vector3(500.4f, 0.5f, 501.5f), 1, 999);
		EngineLoop.Run(20);

		Assert.Contains("Hint: TO PICK UP GKM", Exec("show"));
		Press("Tab");

		InventorySlot gun = Slot(ItemType.WP_G36);
		Assert.Equal(SlotType.Weapon1, gun.slotType);
		Assert.Equal(30, gun.count);
		Assert.Null(ItemPickup.findItemForID(999));
	}

	[Fact]
	public void J15_UseConsumableHeals()
	{
		Character me = StartMatch(DeathMatch, 1);
		Freeze(Bots()[0], new Vector3(500f, 0f, 700f));
		me.health = 40;
		System_Inventory.singleton.addItem(ItemType.Bandage, 2);
		Assert.Equal(SlotType.Consumable, Slot(ItemType.Bandage).slotType);

		Press("F");

		// From 40 health, one bandage gives 55, and the stack drops from 2 to 1.
		Assert.Equal(55, me.health);
		Assert.Equal(1, Slot(ItemType.Bandage).count);
		Assert.Contains("HP: 55%", Exec("show"));
	}

	[Fact]
	public void J17_AirdropBoxLandsAndTradesItsItems()
	{
		Character me = StartMatch(DeathMatch, 1);
		Freeze(Bots()[0], new Vector3(500f, 0f, 790f));
		BoxOfItems box = null;
		// Waits up to 1200 frames for an airdrop box to appear and lose its Rigidbody, which the
		// test takes as landed.
		for (int i = 0; i < 1200 && (box == null || box.GetComponent<Rigidbody>() != null); i++)
		{
			EngineLoop.Frame();
			box = Object.FindObjectOfType<BoxOfItems>();
		}
		Assert.NotNull(box);
		Assert.Null(box.GetComponent<Rigidbody>());
		Assert.Equal(5, box.GetTraderSlots().Count);
		ItemType gun = box.GetTraderSlots()[0].type;

		// Standing next to the box brings up its open hint; Tab then opens the trade window.
		me.transform.position = box.transform.position + new Vector3(-0.4f, 0f, -1.5f);
		EngineLoop.Run(3);
		Assert.Contains("Hint: TO OPEN BOX", Exec("show"));
		Press("Tab");
		Assert.True(System_UIItems.singleton.ui_trade.isVisible);

		// Clicking the first row moves that item into the inventory, leaving the box with 4 of its
		// 5 slots.
		Exec("click TraderList0 OnClick");
		Assert.NotNull(Slot(gun));
		Assert.Equal(4, box.GetTraderSlots().Count);
	}

	[Fact]
	public void J18_UseOpensAndClosesADoor()
	{
		Character me = StartMatch(DeathMatch, 1);
		Freeze(Bots()[0], new Vector3(500f, 0f, 700f));
		Door door = Object.FindObjectOfType<Door>();
		me.transform.position = new Vector3(480.1f, 0f, 498.5f);
		EngineLoop.Run(3);

		Assert.Contains("Hint: TO OPEN", Exec("show"));
		Press("Tab");
		// Opening completes within 40 frames; closing is given 70.
		EngineLoop.Run(40);
		Assert.False(door.isClosed());
		Assert.Contains("Hint: TO CLOSE", Exec("show"));

		Press("Tab");
		EngineLoop.Run(70);
		Assert.True(door.isClosed());
		Assert.Contains("Hint: TO OPEN", Exec("show"));
	}

	[Fact]
	public void J19_ZoneShrinksAndHurtsOutside()
	{
		Character me = StartMatch(DeathMatch, 1);
		Freeze(Bots()[0], new Vector3(500f, 0f, 700f));
		float r0 = System_GameZone.gameZone.radius;
		EngineLoop.Run(60);
		// Over 60 frames the radius shrinks by 5.5 to 7.5.
		Assert.InRange(r0 - System_GameZone.gameZone.radius, 5.5f, 7.5f);

		me.health = 100;
		me.transform.position = new Vector3(500f, 0f, 950f);
		EngineLoop.Run(60);
		// Sixty frames outside cost 3 to 7 health, and the HUD shows the same value.
		Assert.InRange(me.health, 93, 97);
		Assert.Contains("HP: " + me.health + "%", Exec("show"));
	}

	[Fact]
	public void J20_BotHearsAShotComesFiresAndDropsItsWeapon()
	{
		Character me = StartMatch(AllVsPlayer, 1);
		// The mode gives each bot a camp spot that its AI owns.
		Assert.Contains(Object.FindObjectsOfType<AI_CampSpot>(), s => s.owner == Bots()[0].myAI);
		Freeze(Bots()[0], new Vector3(500f, 0f, 700f));
		ArmWithG36();

		// A new bot, as AIManager spawns them, behind a wall: it cannot see the player and walks
		// away towards its camp spot until it hears him.
		me.transform.position = new Vector3(700f, 0f, 500f);
		GameObject wall = new GameObject("Wall");
		wall.transform.position = new Vector3(700f, 1.5f, 530f);
		// The wall lies at z = 530, between the player at z = 500 and the bot at z = 540, and is
		// 200 wide so the bot cannot see past it.
		wall.AddComponent<BoxCollider>().size = new Vector3(200f, 3f, 1f);
		Character bot = CharactersManager.instance.spawnCharacter(0, new Vector3(700f, 0f, 540f), false, false).GetComponent<Character>();
		bot.gameObject.AddComponent<CharacterAI>();
		me.health = 100;
		// After 60 frames the new bot holds a weapon and the player is still unhurt.
		EngineLoop.Run(60);
		Assert.NotNull(bot.curWeapon);
		Assert.Equal(100, me.health);

		// A two-frame burst makes the noise; the bot then has up to 450 frames to come within 35 m
		// and attack.
		Fire(2);
		CharacterInput botInput = bot.GetComponent<CharacterInput>();
		for (int i = 0; i < 450 && !botInput.bAttack; i++)
		{
			EngineLoop.Frame();
		}
		Assert.True(botInput.bAttack);
		Assert.True(Vector3.Distance(me.transform.position, bot.transform.position) < 35f);

		// Out of its sight, behind it, the player is no longer aimed at after the next look.
		me.transform.position = bot.transform.position - bot.transform.forward * 10f;
		EngineLoop.Run(20);
		Assert.False(botInput.bAim);

		ItemType held = bot.curWeapon.itemType;
		// 500 damage kills the bot, and its weapon is left as a pickup of the same type.
		bot.applyDamage_offline(me, 500, ItemType.WP_G36);
		EngineLoop.Run(2);
		Assert.Null(bot.curWeapon);
		Assert.Contains(ItemPickup.netItems, p => p.itemType == held);
	}

	[Fact]
	public void J21_DeathShowsPlayerSummaryThenScoreboardAndRestart()
	{
		Character me = StartMatch(DeathMatch, 1);
		Character bot = Freeze(Bots()[0], new Vector3(500f, 0f, 700f));
		// The same 450-frame wait that RoundEndsPerMode needs before its end condition can hold.
		EngineLoop.Run(450);

		me.applyDamage_offline(bot, 150, ItemType.WP_Ak47);
		EngineLoop.Run(2);
		string show = Exec("show");
		Assert.Contains("SummaryTitle: You were killed!", show);
		// Being the first of two to die puts the player at rank 2/2.
		Assert.Contains("SummaryRank: 2/2", show);
		Assert.Contains("SummaryKills: 0", show);
		Exec("click PlayerSummary DoAction spectacor");
		Assert.True(Camera.main.GetComponent<SpectatorCamera>().enabled);

		EngineLoop.Run(100);
		show = Exec("show");
		Assert.Contains("RowNickname: NICKNAME", show);
		Assert.Contains("RowNickname: Unknown Player", show);
		Assert.Contains("RowNickname: " + bot.myAI.nickName, show);
		Assert.Contains("NextRound: NEXT ROUND STARTS IN 14", show);

		Scene_Play old = Object.FindObjectOfType<Scene_Play>();
		// After 480 more frames a new Scene_Play replaces the old one; the old one is destroyed,
		// so == reports it as null.
		EngineLoop.Run(480);
		Assert.True(old == null);
		Assert.NotNull(Object.FindObjectOfType<Scene_Play>());
	}

	[Fact]
	public void TeamDamageIsIgnoredInTeamDeathMatch()
	{
		Character me = StartMatch(TeamDeathMatch, 3);
		Character blue = Freeze(Bots().Find(b => b.team == AITeam.Blues), new Vector3(450f, 0f, 600f));
		Character red = Freeze(Bots().Find(b => b.team == AITeam.Reds), new Vector3(550f, 0f, 600f));
		blue.health = 100;
		red.health = 100;

		// Both calls return false: the teammate keeps 100 health, while the enemy drops from 100
		// to 70.
		Assert.False(blue.applyDamage_offline(me, 30, ItemType.WP_G36));
		Assert.Equal(100, blue.health);
		Assert.False(red.applyDamage_offline(me, 30, ItemType.WP_G36));
		Assert.Equal(70, red.health);
	}

	[Fact]
	public void KillIsCountedOnlyOnTheKillingHit()
	{
		Character me = StartMatch(DeathMatch, 1);
		Character bot = Freeze(Bots()[0], new Vector3(500.4f, 0f, 510f));
		ArmWithG36();
		bot.health = 30;

		Fire(1);
		// One shot takes 30 to 12 and scores no kill; the second takes 12 to 0 and scores one, and
		// damage to the dead bot returns false.
		Assert.Equal(12, bot.health);
		Assert.Equal(0, me.kills);
		Fire(1);
		Assert.Equal(0, bot.health);
		Assert.Equal(1, me.kills);
		Assert.Contains("UNKNOWN PLAYER KILLED " + bot.myAI.nickName.ToUpper() + " WITH GKM", Exec("show"));
		Assert.False(bot.applyDamage_offline(me, 18, ItemType.WP_G36));
	}

	[Fact]
	public void ZoneHurtsOnlyOutside()
	{
		Character me = StartMatch(DeathMatch, 1);
		Freeze(Bots()[0], new Vector3(500f, 0f, 700f));
		float r = System_GameZone.gameZone.radius;

		me.health = 100;
		// 30 m inside the radius costs nothing in 60 frames, while 10 m outside costs health.
		me.transform.position = new Vector3(500f, 0f, 500f + r - 30f);
		EngineLoop.Run(60);
		Assert.Equal(100, me.health);
		me.transform.position = new Vector3(500f, 0f, 500f + r + 10f);
		EngineLoop.Run(60);
		Assert.True(me.health < 100);
	}

	[Fact]
	public void RoundEndsPerMode()
	{
		StartMatch(TeamDeathMatch, 3);
		for (int i = 0; i < 3; i++)
		{
			Freeze(Bots()[i], new Vector3(450f + i * 20f, 0f, 600f));
		}
		List<Character> reds = Bots().FindAll(b => b.team == AITeam.Reds);
		reds[0].health = 0;
		reds[1].health = 0;
		// With two reds dead the round only ends after 450 frames, and reviving one red undoes it.
		Assert.False(System_AI.aiMgr.checkEndGameCondition());
		EngineLoop.Run(450);
		Assert.True(System_AI.aiMgr.checkEndGameCondition());
		reds[1].health = 100;
		Assert.False(System_AI.aiMgr.checkEndGameCondition());

		// A second StartMatch boots fresh data, so the deathmatch case starts clean.
		StartMatch(DeathMatch, 2);
		Freeze(Bots()[0], new Vector3(450f, 0f, 600f));
		Freeze(Bots()[1], new Vector3(550f, 0f, 600f));
		EngineLoop.Run(450);
		Bots()[0].health = 0;
		// In deathmatch the round ends only once both bots are dead.
		Assert.False(System_AI.aiMgr.checkEndGameCondition());
		Bots()[1].health = 0;
		Assert.True(System_AI.aiMgr.checkEndGameCondition());
	}

	[Fact]
	public void ReloadTakesOnlyTheAmmoCarried()
	{
		Character me = StartMatch(DeathMatch, 1);
		Freeze(Bots()[0], new Vector3(500f, 0f, 700f));
		ArmWithG36();
		InventorySlot gun = Slot(ItemType.WP_G36);

		gun.count = 0;
		Press("R");
		// An empty clip with no carried ammo only raises the notification.
		Assert.Contains("CANT RELOAD BECAUSE HAS NO AMMO FOR THE WEAPON!", Exec("show"));

		gun.count = 12;
		System_Inventory.singleton.addItem(ItemType.Ammo_9mm, 10);
		Press("R");
		EngineLoop.Run(60);
		// 12 in the clip plus 10 carried gives 22, and the emptied ammo slot is removed.
		Assert.Equal(22, gun.count);
		Assert.Null(Slot(ItemType.Ammo_9mm));

		gun.count = 25;
		System_Inventory.singleton.addItem(ItemType.Ammo_9mm, 10);
		Press("R");
		EngineLoop.Run(60);
		// 25 plus 10 is capped at the clip's 30, leaving 5 carried.
		Assert.Equal(30, gun.count);
		Assert.Equal(5, Slot(ItemType.Ammo_9mm).count);
	}
}
