/*
 * Covers systems the menu and the match share: saved settings and their listeners, pause-menu
 * input blocking, the debug console and texts, input binds, fast timers, stored values and small
 * helpers. ToPlay turns a booted menu into an offline match whose single bot has its AI off and
 * its attack input cleared. The recorder classes collect the names and ids that the settings and
 * timer modules call them with. Tests that restart reuse the data folder GameFixture.Boot returns.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using QUAVABEX;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SharedTests
{
	static string Exec(string line)
	{
		return GameHost.Game.Exec(line);
	}

	/// <summary>
	/// Menu to an offline match, past the free-gun offer.
	/// </summary>
	static void ToPlay()
	{
		Exec("click UI_MainMenu DoAction play_offline");
		// One bot, held still, so that it does not shoot the player down during the test.
		Exec("set slider_opponents 0");
		Exec("click Dialog_PlayPrefs Play");
		// Thirty frames let the Play scene load and show the free-gun offer, which is then
		// refused.
		Exec("frames 30");
		Exec("click Dialog_FreeGun Response_No");
		foreach (CharacterAI ai in Object.FindObjectsOfType<CharacterAI>())
		{
			ai.enabled = false;
			// Besides disabling the AI, its attack input is cleared so that no attack stays held.
			ai.GetComponent<CharacterInput>().bAttack = false;
		}
	}

	class SettingsRecorder : IListener_Settings
	{
		public List<string> names = new List<string>();

		public void OnSettingsChanged(string name)
		{
			names.Add(name);
		}
	}

	class TimerRecorder : IFastTimerListener
	{
		public List<int> ids = new List<int>();

		public void OnFastTimer(int id)
		{
			ids.Add(id);
		}
	}

	// J8
	[Fact]
	public void SettingsFromTheWindowAreKeptAndHeardByTheMatch()
	{
		string data = GameFixture.Boot();
		Exec("click UI_MainMenu DoAction show_settings");
		Assert.True(System_Settings.singleton.ui_settings.isVisible);
		Exec("set ControllMode 2");
		Exec("set Sensivity 2.5");
		Exec("set AimAssist 0");
		Exec("set GuiScale 1.25");
		Exec("set WaterQuality 0");
		Exec("set DrawDist 500");
		Exec("click Settings Hide");

		// The restart on the same data folder must bring back every value set in the window before
		// it.
		GameHost.Game.Boot(data);
		ToPlay();
		System_Settings s = System_Settings.singleton;
		// Boxed into object arrays so all six are checked in one assert; ints and floats must
		// match in type as well as value.
		Assert.Equal(new object[] { 2, 2.5f, 0, 1.25f, 0, 500f }, new object[] { s.GetControllingMode(), s.GetSenivity(), s.GetAimAssist(), s.GetCanvasScalerScreenScale(), s.GetWaterQuality(), s.GetDrawDistance() });
		UI_HUD hud = System_HUD.singleton.uiHud;
		// Control mode 2 shows the arrow joystick and binds movement to the second touch joystick.
		Assert.True(hud.joystickArrowsLeft.activeSelf);
		Assert.Equal("Touch_joystick2_X", System_InputController.actionMoveX.GetBind("axis1").GetInputName());
		Water_Manager water = System_Water.singleton.waterManager;
		Assert.True(water.water_pro.activeSelf);

		Exec("click Settings Show");
		// Changes made while the match runs apply at once: mode 3 shows both pads and moves look
		// input to the third joystick.
		Exec("set ControllMode 3");
		Assert.True(hud.joystickPadLeft.activeSelf && hud.joystickPadRight.activeSelf && !hud.joystickArrowsLeft.activeSelf);
		Assert.Equal("Touch_joystick3_X", System_InputController.lookX.GetBind("axis2").GetInputName());
		Exec("set Sensivity 2");
		// Sensitivity 2 gives a look multiplier of 20.
		Assert.Equal(20f, System_InputController.lookX.GetBind("axis2").multipler);
		Exec("set GuiScale 0.75");
		// guiScale is a private instance field, so it is read through reflection.
		FieldInfo guiScale = typeof(UI_Interaction).GetField("guiScale", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.Equal(0.75f, guiScale.GetValue(System_Interaction.singleton.ui_interaction));
		Exec("set WaterQuality 1");
		Assert.True(water.water_simply.activeSelf && !water.water_pro.activeSelf);
		Exec("set DrawDist 300");
		// 300 * 1.4 = 420, compared to two decimal places.
		Assert.Equal(300f * 1.4f, water.water_simply.transform.localScale.x, 2);
	}

	[Fact]
	public void ASettingChangeReachesEveryListener()
	{
		GameFixture.Boot();
		SettingsRecorder a = new SettingsRecorder();
		SettingsRecorder b = new SettingsRecorder();
		System_Settings.eventHandlers.AddHandler(a);
		System_Settings.eventHandlers.AddHandler(b);
		Exec("click UI_MainMenu DoAction show_settings");
		Exec("set WaterQuality 0");
		// Both recorders are removed before the asserts, so they stay registered for no later test
		// even if an assert fails.
		System_Settings.eventHandlers.RemoveHandler(a);
		System_Settings.eventHandlers.RemoveHandler(b);

		Assert.Contains("water_quality", a.names);
		Assert.Contains("water_quality", b.names);
	}

	// J22
	[Fact]
	public void EscapeTogglesThePauseMenuWhichBlocksGameInput()
	{
		GameFixture.Boot();
		ToPlay();
		UI_PauseMenu pause = System_PauseMenu.singleton.ui_pauseMenu;
		UI_Inventory inventory = System_UIItems.singleton.ui_inventory;

		GameFixture.Press("Escape");
		Assert.True(pause.isVisible);
		GameFixture.Press("I");
		// While the pause menu is open, the inventory key is ignored.
		Assert.False(inventory.isVisible);

		GameFixture.Press("Escape");
		Assert.False(pause.isVisible);
		GameFixture.Press("I");
		Assert.True(inventory.isVisible);
	}

	// J25
	[Fact]
	public void DebugConsoleAndTextsShowTheirLines()
	{
		string data = GameFixture.Boot();
		VirtualDebugConsole console = Object.FindObjectOfType<VirtualDebugConsole>();
		Debug.Log("plain line");
		// The last child of content2 holds the newest line.
		Assert.Equal("plain line", console.content2.GetChild(console.content2.childCount - 1).GetComponent<VirtualDebugConsoleItem>().txt.text);
		Assert.False(console.window.activeSelf);
		Debug.LogError("broken thing");
		// An error line opens the console window, which a plain line left closed.
		Assert.True(console.window.activeSelf);
		// Error lines are also written to log.txt in the data folder.
		Assert.Contains("logString=broken thing", File.ReadAllText(Path.Combine(data, "log.txt")));

		ToPlay();
		Exec("frames 100");
		// The Play scene has its own console, so it is looked up again.
		console = Object.FindObjectOfType<VirtualDebugConsole>();
		Debug.Log("play line");
		Assert.Equal("play line", console.content2.GetChild(console.content2.childCount - 1).GetComponent<VirtualDebugConsoleItem>().txt.text);
		Assert.Contains("LMB - fire", DebugText.Singleton.txt.text);
		Exec("pointer TouchArea down");
		Exec("touch 300 300 down");
		Exec("touch 340 300 move");
		// Dragging a touch from x 300 to 340 reports a finger input of 40 across and 0 up.
		Assert.Contains("lFingerInput=40,0", System_DbgTxt.singleton.ui_dbgTxt.txt.text);
	}

	[Fact]
	public void ABindNameThatDoesNotParseIsRefused()
	{
		GameFixture.Boot();
		ToPlay();
		Assert.False(InputBind.IsInputOk(InputType.CustomInput, "Touch_buttonNothing"));
		Assert.False(InputBind.IsInputOk(InputType.UnityKey, "NoSuchKey"));
		InputBind bind = System_InputController.actionMoveX.GetBind("axis1");
		bind.SetInput(InputType.CustomInput, "Touch_buttonNothing");
		// A name that does not parse is refused and the bind keeps its previous input.
		Assert.Equal("Touch_joystick1_X", bind.GetInputName());

		foreach (string action in new string[] { "LookX", "LookY", "MoveX", "MoveY", "Fire", "Aim", "Reload", "ToggleCrouch", "Jump", "Sprint", "Inventory", "Crafting", "PauseMenu", "lWeapon", "rWeapon", "ThrowThrowable", "UseConsumable", "Use" })
		{
			foreach (InputBind b in System_InputAction.singleton.GetAction(action).binds)
			{
				// The message names the action and bind that have no input.
				Assert.True(b.GetInputName() != null, action + " " + b.bindName);
			}
		}
	}

	[Fact]
	public void AFastTimerFiresOnceAfterItsTime()
	{
		GameFixture.Boot();
		TimerRecorder listener = new TimerRecorder();
		// A 0.5 second timer with id 7 whose third argument is false.
		FastTimer timer = Module_FastTimer.Singleton.CreateTimer(listener, 7, false, 0.5f);
		Exec("frames 14");
		// Not fired after 14 frames, fired once by frame 16, and not again in 30 more frames.
		Assert.Empty(listener.ids);
		Exec("frames 2");
		Assert.Equal(new int[] { 7 }, listener.ids);
		Exec("frames 30");
		Assert.Equal(new int[] { 7 }, listener.ids);
	}

	[Fact]
	public void SavedValuesSurviveARestart()
	{
		string data = GameFixture.Boot();
		// is1Play is true on the first boot of a data folder and false after a restart on it.
		Assert.True(System_Settings.is1Play);
		System_SimplyData.SetInt("cloth_shirt_colorId", 5);
		System_SimplyData.SetString("playername", "Restarted");

		GameHost.Game.Boot(data);
		Assert.False(System_Settings.is1Play);
		Assert.Equal(5, System_SimplyData.GetInt("cloth_shirt_colorId"));
		Assert.Contains(": Restarted", Exec("show"));
	}

	// J26: the library pieces the jobs call
	[Fact]
	public void LibraryPiecesDoWhatTheirCallersNeed()
	{
		GameFixture.Boot();
		// Example: "MaxHPValue2" becomes "Max HP Value 2", a space before each new word and before
		// the digit.
		Assert.Equal("Max HP Value 2", Helpers.FixSpacesInStr("MaxHPValue2"));

		System_UINotification.singleton.Show("Nickname was changed!");
		Assert.Contains("Notification: Nickname was changed!", Exec("show"));
		Exec("frames 95");
		// The notification is gone after 95 frames.
		Assert.DoesNotContain("Nickname was changed!", Exec("show"));

		GameObject blood = new GameObject("Blood");
		blood.AddComponent<RemoveAfterTime>().timeout = 0.5f;
		Exec("frames 14");
		// With a 0.5 second timeout the object is still alive after 14 frames and destroyed by 17.
		Assert.True(blood != null);
		Exec("frames 3");
		Assert.True(blood == null);

		ToPlay();
		MyShellPooler pooler = WeaponManager.Singleton.shellsPooler;
		MyShell first = pooler.getNextShell();
		Assert.False(first.gameObject.activeSelf);
		first.gameObject.SetActive(true);
		// The pooler hands out an inactive shell; once that shell is active, the next call returns
		// a different one.
		Assert.NotSame(first, pooler.getNextShell());
	}
}
