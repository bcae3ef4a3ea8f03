using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameFixture;

/// <summary>
/// The match's input path (keys, touch controls, screen halves) and HUD through the host:
/// movement, look, sprint, crouch, jump, landing, weapons; then the HUD's per-mode sticks and
/// hidables.
/// </summary>
[Collection("Game")]
public class HudInputTests
{
	/// <summary>
	/// An offline deathmatch with two bots, the free-gun offer closed; the player has landed and
	/// the bots stand still off to the side.
	/// </summary>
	static PlayerCharacter StartMatch()
	{
		PlayOffline(0, 2);
		EngineLoop.Run(40);
		Place(Bots()[0], new Vector3(40f, 0f, 40f));
		Place(Bots()[1], new Vector3(-40f, 0f, 40f));
		return PlayerCharacter.Singleton;
	}

	/// <summary>
	/// The bot stops thinking and stands at the player's position plus offset.
	/// </summary>
	static void Place(Character bot, Vector3 offset)
	{
		Freeze(bot, PlayerCharacter.Singleton.transform.position + offset);
	}

	static string Hud(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	/// <summary>
	/// Distance moved along the player's forward and right while the input runs for frames.
	/// </summary>
	static Vector2 Moved(System.Action input, int frames)
	{
		Transform t = PlayerCharacter.Singleton.transform;
		Vector3 from = t.position;
		input();
		EngineLoop.Run(frames);
		Vector3 d = t.position - from;
		return new Vector2(Vector3.Dot(d, t.right), Vector3.Dot(d, t.forward));
	}

	[Fact]
	public void MovementKeysTouchLookSprintCrouchJumpAndLanding()
	{
		PlayerCharacter pc = StartMatch();
		Character ch = pc.ch;
		for (int i = 0; i < 60 && ch.parachute != null; i++)
		{
			Exec("frames 10");
		}
		Assert.Null(ch.parachute);
		Assert.NotNull(Object.FindObjectOfType<ParachuteFallWithoutPlayer>());
		Assert.True(ch.bOnGround);

		Assert.True(Moved(() => Exec("key W down"), 30).y > 3f);
		Exec("key W up");
		Assert.True(Moved(() => Exec("key D down"), 30).x > 2f);
		Exec("key D up");
		Assert.True(Moved(() => Exec("key S down"), 30).y < -2f);
		Exec("key S up");

		// Control mode 1 (the default): a finger on the left pad moves, elsewhere it looks.
		Assert.True(Moved(() => Exec("touch 200 290 down"), 30).y > 3f);
		Exec("touch 200 290 up");
		float yaw = pc.getCamYaw();
		Exec("touch 700 450 down");
		Exec("touch 730 450 move");
		Exec("touch 730 450 up");
		Assert.Equal(yaw + 60f, pc.getCamYaw(), 2);

		Assert.Equal("100%", Hud("Stamina"));
		Exec("key W down");
		Vector2 sprint = Moved(() => Exec("pointer Touch_buttonSprint down"), 60);
		Exec("pointer Touch_buttonSprint up");
		Exec("key W up");
		Assert.True(sprint.y > 15f);
		Assert.True(ch.curSprintTime < ch.maxSprintTime - 1.5f);
		Assert.Equal((int)(ch.curSprintTime / ch.maxSprintTime * 100) + "%", Hud("Stamina"));

		Press("C");
		Assert.True(ch.bCrouch);
		Exec("pointer Touch_buttonToggleCrouch down");
		Exec("pointer Touch_buttonToggleCrouch up");
		Assert.False(ch.bCrouch);

		float y = pc.transform.position.y;
		Press("Space");
		Exec("frames 3");
		Assert.True(pc.transform.position.y > y + 0.3f);
		Exec("frames 40");
		Assert.Equal(y, pc.transform.position.y, 1);
	}

	[Fact]
	public void WeaponsSwitchFireHitKillReloadAimMeleeAndGrenade()
	{
		PlayerCharacter pc = StartMatch();
		Character ch = pc.ch;
		Character bot = Bots()[0];
		Assert.Equal("Fists", Hud("WeaponName"));
		Assert.Equal("-", Hud("Ammo"));

		System_Inventory.singleton.addItem(ItemType.WP_G36, 30);
		Press("E");
		Exec("frames 40");
		Assert.Equal("G36", ch.getWeaponName());
		string name = System_Items.singleton.GetItemInfo(ItemType.WP_G36).Name;
		Assert.Equal(name, Hud("WeaponName"));
		Assert.Equal("30/30", Hud("Ammo"));
		System_Inventory.singleton.addItem(ItemType.WP_Ak47, 30);
		Press("E");
		Exec("frames 40");
		Assert.Equal("AK47", ch.getWeaponName());
		Assert.Equal(System_Items.singleton.GetItemInfo(ItemType.WP_Ak47).Name, Hud("WeaponName"));
		Press("Q");
		Exec("frames 40");
		Assert.Equal("G36", ch.getWeaponName());
		// Choosing the held weapon again while a switch is pending keeps it.
		Press("E");
		Press("Q");
		Exec("frames 40");
		Assert.Equal("G36", ch.getWeaponName());

		// The bot stands on the crosshair's ray, 6 m ahead.
		Place(bot, new Vector3(Camera.main.transform.position.x - pc.transform.position.x, 0f, 6f));
		int hp = bot.health;
		Exec("touch 1220 360 down");
		Exec("touch 1220 360 up");
		Exec("frames 2");
		int clip = System_Inventory.singleton.getInventorySlotOfSlotType(SlotType.Weapon1).count;
		Assert.True(clip < 30);
		Assert.Equal(clip + "/30", Hud("Ammo"));
		Assert.Equal(hp - 18 * (30 - clip), bot.health);

		Exec("pointer Touch_buttonShoot down");
		Exec("frames 40");
		Exec("pointer Touch_buttonShoot up");
		Assert.Equal(0, bot.health);
		Assert.Equal(1, ch.kills);
		Assert.Contains((ch.getNickName() + " killed " + bot.getNickName() + " with " + name).ToUpper(), Exec("show"));

		Press("R");
		Assert.Contains("FastNotifLeft: CANT RELOAD BECAUSE HAS NO AMMO FOR THE WEAPON!", Exec("show"));
		System_Inventory.singleton.addItem(ItemType.Ammo_9mm, 20);
		clip = System_Inventory.singleton.getInventorySlotOfSlotType(SlotType.Weapon1).count;
		Press("R");
		Exec("frames 40");
		Assert.Equal("30/30", Hud("Ammo"));
		Assert.Equal(20 - (30 - clip), System_Inventory.singleton.getItemCount(ItemType.Ammo_9mm));

		Exec("pointer Touch_buttonToggleAim down");
		Assert.True(pc.inp.bAim);
		Exec("pointer Touch_buttonToggleAim up");

		Press("Q");
		Exec("frames 40");
		Assert.Null(ch.curWeapon);
		Assert.Equal("Fists", Hud("WeaponName"));
		Press("E");
		Press("Q");
		Exec("frames 40");
		Assert.Null(ch.curWeapon);
		Assert.Equal(CharWeaponState.NoWeapon, ch.wpState);
		Character other = Bots()[1];
		Place(other, pc.transform.forward * 1.2f);
		hp = other.health;
		Exec("pointer Touch_buttonShoot down");
		Exec("frames 1");
		Assert.Equal(CharWeaponState.Melee, ch.wpState);
		Exec("pointer Touch_buttonShoot up");
		Exec("frames 30");
		Assert.Equal(CharWeaponState.NoWeapon, ch.wpState);
		Assert.Equal(hp - 5, other.health);

		System_Inventory.singleton.addItem(ItemType.Grenade, 1);
		Press("G");
		Exec("frames 40");
		Assert.Equal(WeaponClass.Grenade, ch.curWeapon.weaponClass);
		Exec("pointer Touch_buttonShoot down");
		Exec("frames 1");
		Assert.Equal(CharWeaponState.ThrowGrenade, ch.wpState);
		Exec("pointer Touch_buttonShoot up");
		Exec("frames 40");
		Assert.Null(ch.curWeapon);
		Assert.Equal(CharWeaponState.NoWeapon, ch.wpState);
	}

	/// <summary>
	/// Each control mode shows its own sticks (0 none: the screen halves, 1 the left pad, 2 the
	/// arrows, 3 both pads) and its move and look binds read those controls.
	/// </summary>
	[Fact]
	public void EachControlModeShowsItsSticksAndMovesAndLooksThroughThem()
	{
		PlayerCharacter pc = StartMatch();
		UI_HUD hud = System_HUD.singleton.uiHud;
		System.Action[] move =
		{
			() => { Exec("touch 300 300 down"); Exec("touch 300 400 move"); },
			() => Exec("touch 200 290 down"),
			() => Exec("touch 200 290 down"),
			() => Exec("touch 200 290 down"),
		};
		for (int mode = 0; mode < 4; mode++)
		{
			System_Settings.singleton.SetInt("controll_mode", mode);
			Assert.Equal(mode == 1 || mode == 3, hud.joystickPadLeft.activeSelf);
			Assert.Equal(mode == 2, hud.joystickArrowsLeft.activeSelf);
			Assert.Equal(mode == 3, hud.joystickPadRight.activeSelf);

			Assert.True(Moved(move[mode], 20).y > 2f);
			Exec("touch 300 400 up");
			Assert.True(Mathf.Abs(Moved(() => { }, 10).y) < 0.5f);

			float yaw = pc.getCamYaw();
			if (mode == 3)
			{
				Exec("touch 1040 180 down");
				Exec("frames 7");
				Exec("touch 1040 180 up");
				Exec("frames 1");
			}
			else
			{
				Exec("touch 700 450 down");
				Exec("touch 740 450 move");
				Exec("touch 740 450 up");
			}
			Assert.Equal(yaw + 80f, pc.getCamYaw(), 2);
		}
	}

	/// <summary>
	/// A window that blocks input hides the touch controls and stops the player; in spectator mode
	/// the buttons, bars and weapon stay hidden, also after such a window closes, while the sticks
	/// move the spectator camera.
	/// </summary>
	[Fact]
	public void BlockingWindowsAndSpectatorModeHideTheirPartsOfTheHud()
	{
		PlayerCharacter pc = StartMatch();
		Press("I");
		Assert.Null(GameObject.Find("JoystickPadLeft"));
		Assert.True(Mathf.Abs(Moved(() => Exec("key W down"), 20).y) < 0.1f);
		Exec("key W up");
		Exec("click Inventory Hide");
		Assert.NotNull(GameObject.Find("JoystickPadLeft"));
		Assert.NotNull(GameObject.Find("Touch_buttonShoot"));

		pc.ch.applyDamage_offline(Bots()[0], 100, ItemType.WP_G36);
		Exec("frames 2");
		Exec("click PlayerSummary DoAction spectacor");
		Press("I");
		Exec("click Inventory Hide");
		Assert.NotNull(GameObject.Find("SpectatorWindow"));
		Assert.NotNull(GameObject.Find("JoystickPadLeft"));
		Assert.Null(GameObject.Find("Touch_buttonShoot"));
		Assert.Null(GameObject.Find("HP"));
		Assert.Null(GameObject.Find("Ammo"));
		Vector3 cam = Camera.main.transform.position;
		Exec("touch 200 290 down");
		Exec("frames 10");
		Exec("touch 200 290 up");
		Assert.True(Vector3.Distance(cam, Camera.main.transform.position) > 2f);
	}
}
