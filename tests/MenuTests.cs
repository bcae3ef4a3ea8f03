/*
 * Drives the main menu through text commands sent to the hosted game (click, type, set, touch,
 * frames, show) and checks the shown texts, saved values and scene objects that follow. Boot
 * starts a fresh game and then writes the server list file that GameServer reads, one server per
 * line. The data folder it returns lets a test restart on the same saved state with
 * GameHost.Game.Boot. ClothRow and Worn find the apparel rows and the preview's worn variation,
 * which the apparel tests pass straight to Content_Character. GameHost.Game is static, so each
 * test boots its own state before acting.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[Collection("Game")]
public class MenuTests
{
	static string Exec(string line)
	{
		return GameHost.Game.Exec(line);
	}

	/// <summary>
	/// The server file is written after GameFixture.Boot, so a call with no arguments leaves it
	/// empty and no server is listed.
	/// </summary>
	static string Boot(params string[] servers)
	{
		string data = GameFixture.Boot();
		File.WriteAllLines(GameServer.SettingPath, servers);
		return data;
	}

	static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// Returns the first apparel row whose title text matches exactly, or null when no shown row
	/// has that title.
	/// </summary>
	static ClothViewItem ClothRow(string title)
	{
		foreach (ClothViewItem item in Object.FindObjectsOfType<ClothViewItem>())
		{
			if (item.txt_title.text == title)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// The worn variation is the one whose GameObject is active; List.Find gives null when none is,
	/// which is how the take-off checks read an empty slot.
	/// </summary>
	static CharacterClothVariation Worn(System.Collections.Generic.List<CharacterClothVariation> list)
	{
		return list.Find(v => v.gameObject.activeSelf);
	}

	[Fact]
	public void J2_NicknameIsSavedShownAndKeptAfterRestart()
	{
		// The data folder is kept so that the restart below reads the same saved nickname.
		string data = Boot();
		Exec("click btn_joinGame");
		Exec("click Content_JoinGame DoAction set_playername");
		Assert.Equal("Unknown Player", Find<UnityEngine.UI.InputField>("InputField_playername").text);
		Exec("type InputField_playername Rider");
		Exec("click Dialog_SetPlayername Save");

		string shown = Exec("show");
		Assert.Contains("Notification: Nickname was changed!", shown);
		Assert.Contains("txt_playername: Rider", shown);
		Assert.Null(GameObject.Find("Dialog_SetPlayername"));

		// Restarting on the same data folder shows the nickname was stored, not only held by the
		// open menu.
		GameHost.Game.Boot(data);
		Assert.Contains("txt_playername: Rider", Exec("show"));
	}

	[Theory]
	[InlineData("", "Incorrect nickname")]
	[InlineData("SixteenCharsName", "Too long nickname")]
	[InlineData("R", "Too short nickname")]
	public void RefusedNicknamesAreNotSaved(string name, string notice)
	{
		Boot();
		Exec("click btn_joinGame");
		Exec("click Content_JoinGame DoAction set_playername");
		Exec("type InputField_playername " + name);
		Exec("click Dialog_SetPlayername Save");

		string shown = Exec("show");
		Assert.Contains("Notification: " + notice, shown);
		Assert.Contains("txt_playername: Unknown Player", shown);
		// A refused name keeps the dialog open and the previous name in place.
		Assert.NotNull(GameObject.Find("Dialog_SetPlayername"));
	}

	[Fact]
	public void J3_CreditsOpenAndClose()
	{
		Boot();
		Exec("click btn_credits");
		Assert.Contains("txt_credits: CREDITS", Exec("show"));

		Exec("click Dialog_Credits Close");
		Assert.Null(GameObject.Find("Dialog_Credits"));
	}

	[Fact]
	public void J4_ApparelDressesRecoloursAndUndressesThePreview()
	{
		Boot();
		Exec("click btn_character");
		string shown = Exec("show");
		Assert.Contains("txt_clothViewTitle: APPAREL", shown);
		Assert.Contains("ClothItemTitle: SHIRTS", shown);
		Assert.Contains("ClothItemTitle: PANTS", shown);
		Assert.Contains("ClothItemTitle: SHOES", shown);

		// The row is handed to OnClothItemSelected directly, and one frame lets the list rebuild
		// before show reads it.
		Content_Character content = Find<Content_Character>("Content_Character");
		content.OnClothItemSelected(ClothRow("SHIRTS"));
		Exec("frames 1");
		Assert.Contains("ClothItemTitle: HOODIE", Exec("show"));

		CharacterClothes clothes = Find<CharacterClothes>("PresentationCharacter");
		content.OnClothItemSelected(ClothRow("HOODIE"));
		Exec("frames 1");
		CharacterClothVariation hoodie = Worn(clothes.shirts);
		Assert.Equal("Hoodie", hoodie.name);

		// The picker spans x 100..260, y 140..300 (top-left pivot), 40 px a cell; palette id 15 is
		// the bottom-left cell, id 0 the top-right. Each cell is touched on its top pixel row.
		for (int id = 0; id < 16; id++)
		{
			// Worked example: id 0 gives x = 100 + 120 + 20 = 240 and y = 298; id 15 gives x = 100
			// + 0 + 20 = 120 and y = 300 - 120 - 2 = 178.
			int x = 100 + 40 * (3 - id % 4) + 20, y = 300 - 40 * (id / 4) - 2;
			Exec("touch " + x + " " + y + " down");
			Exec("touch " + x + " " + y + " up");
			// Each tap must recolour the worn hoodie's material to the palette colour of that id.
			Assert.Equal(System_Main.ClothColorIdToColor(id), hoodie.GetComponent<Renderer>().material.color);
		}

		// One take-off action clears shirts, legs and shoes together.
		Exec("click Content_Character DoAction take_off_cloth");
		Assert.Null(Worn(clothes.shirts));
		Assert.Null(Worn(clothes.legs));
		Assert.Null(Worn(clothes.shoes));
	}

	[Fact]
	public void PutOnWithoutFullVersionAsksTheAdAndSavesNothingWhenNoAdWasWatched()
	{
		Boot();
		Exec("click btn_character");
		Content_Character content = Find<Content_Character>("Content_Character");
		content.OnClothItemSelected(ClothRow("SHIRTS"));
		content.OnClothItemSelected(ClothRow("HOODIE"));
		// The saved shirt before the action, so that the check below shows put_on stored nothing.
		int before = System_SimplyData.GetInt("cloth_shirt");

		Exec("click Content_Character DoAction put_on");

		// Without the full version, put_on goes through a video ad; when none is available the
		// item is not saved and full_ver stays 0.
		Assert.Contains("Notification: VIDEO NOT AVAILABLE RIGHT NOW, TRY AGAIN LATER!", Exec("show"));
		Assert.Equal(before, System_SimplyData.GetInt("cloth_shirt"));
		Assert.Equal(0, PlayerPrefs.GetInt("full_ver"));
	}

	[Fact]
	public void PutOnWithTheFullVersionSavesTheItemInTheColourItShows()
	{
		Boot();
		// The store answers paid only for this unlock click and is set back at once, so later
		// purchases answer unpaid.
		BillingStore.paidAnswer = true;
		Exec("click UI_MainMenu UnlockFullVer");
		BillingStore.paidAnswer = false;
		System_SimplyData.SetInt("cloth_shirt", 1);
		System_SimplyData.SetInt("cloth_shirt_colorId", 5);
		Exec("click btn_character");
		Content_Character content = Find<Content_Character>("Content_Character");
		content.OnClothItemSelected(ClothRow("SHIRTS"));
		content.OnClothItemSelected(ClothRow("T-SHIRT"));
		// x 120 is the left column the loop above uses for ids 3, 7, 11 and 15, so this tap picks
		// a T-shirt colour that must not reach the saved colour id 5.
		Exec("touch 120 280 down");
		Exec("touch 120 280 up");

		// The worn hoodie shows its saved colour, not the one just picked for the T-shirt.
		content.OnClothItemSelected(ClothRow("HOODIE"));
		Exec("click Content_Character DoAction put_on");
		Assert.Equal(1, System_SimplyData.GetInt("cloth_shirt"));
		Assert.Equal(5, System_SimplyData.GetInt("cloth_shirt_colorId"));
	}

	[Fact]
	public void J5_UnlockFullVersionStaysLockedWhenTheStoreAnswersUnpaid()
	{
		Boot();
		Exec("click UI_MainMenu UnlockFullVer");

		Assert.Equal(0, PlayerPrefs.GetInt("full_ver"));
		Assert.False(System_Main.IsFullVer());
	}

	[Fact]
	public void APaidUnlockUnlocksTheFullVersionAndAnUnknownProductDoesNot()
	{
		Boot();
		BillingStore.paidAnswer = true;
		try
		{
			// An unknown product id does not unlock the full version even when the store answers
			// paid.
			iaps.singleton.BuyProductID("com.pp.og.other");
			Assert.False(System_Main.IsFullVer());

			Exec("click UI_MainMenu UnlockFullVer");
			Assert.True(System_Main.IsFullVer());
		}
		finally
		{
			// paidAnswer is static, so it is reset even when an assert fails.
			BillingStore.paidAnswer = false;
		}
	}

	[Fact]
	public void J6_PlayOfflineLoadsFirstIslandWithTheChosenSettings()
	{
		Boot();
		Exec("click UI_MainMenu DoAction play_offline");
		Assert.Contains("txt_opponents: 16", Exec("show"));
		Exec("set slider_opponents 0.25");
		// The opponents label follows the slider at once: 16 at the start, 8 after 0.25.
		Assert.Contains("txt_opponents: 8", Exec("show"));
		Exec("set dropdown_gamemode 2");

		Exec("click Dialog_PlayPrefs Play");

		Assert.NotNull(Object.FindObjectOfType<Scene_Play>());
		Assert.Null(Object.FindObjectOfType<UI_MainMenu>());
		Assert.Equal("FirstIsland", Scene_Play.requestedMapName);
		Assert.Equal(8, Scene_Play.prefs_singleplayer_num_opponents);
		Assert.Equal(2, Scene_Play.prefs_singleplayer_gamemode_id);
		// An offline match loads the Play scene without any network connection.
		Assert.Equal(NetGameState.Disconnected, NetGame.state);
	}

	[Fact]
	public void J7_ServerListConnectsAndLoadsTheServersMap()
	{
		// Each line gives id, player count, player limit, map and name, the rest of the line, so
		// "Full House" keeps its space.
		Boot("1 3 10 FirstIsland Alpha", "2 4 4 FirstIsland Full House");
		Exec("click btn_joinGame");
		string shown = Exec("show");
		Assert.Contains("ServerItemTitle: 1 Alpha 3 10", shown);
		Assert.Contains("ServerItemTitle: 2 Full House 4 4", shown);

		// After an offline match against 4 bots, the server's match has none.
		Scene_Play.prefs_singleplayer_num_opponents = 4;
		// The click itself returns no command output.
		Assert.Equal("", Exec("click ServerItem(Clone)"));
		Exec("frames 40");

		Assert.Equal(NetGameState.Playing, NetGame.state);
		Assert.NotNull(Object.FindObjectOfType<Scene_Play>());
		Assert.Equal("FirstIsland", Scene_Play.requestedMapName);
		// Joining raised the first server's player count from 3 to 4; leaving below puts it back
		// to 3.
		Assert.Equal(4, GameServer.ListServers()[0].players);
		Assert.Empty(GameFixture.Bots());
		Assert.True(PlayerCharacter.Singleton.ch.bLocalPlayer);

		// A server reply arrives within one frame and resets the packet timer to zero.
		NetGame.Singleton.OnDoorStartedOpening(5);
		Exec("frames 1");
		Assert.Equal(0f, NetGame.Singleton.timeSinceLastServerPacket);

		NetGame.onGoToMenu();
		Assert.Equal(NetGameState.Disconnected, NetGame.state);
		Assert.Equal(3, GameServer.ListServers()[0].players);
	}

	[Fact]
	public void RefusedConnectionsSaySoAndStayInTheMenu()
	{
		Boot("2 4 4 FirstIsland Full House");
		Exec("click btn_joinGame");
		UI_ServerItem full = Object.FindObjectOfType<UI_ServerItem>();
		full.OnClick();
		Exec("frames 1");
		// A server whose player count equals its limit refuses the connection.
		Assert.Contains("Notification: Connection to Full House refused: ServerFull", Exec("show"));

		ServerInfo gone = new ServerInfo();
		gone.id = 9;
		gone.name = "Gone";
		// An id that no listed server has is refused as not found.
		System_Multiplayer.RequestConnectToServer(gone);
		Exec("frames 1");
		Assert.Contains("Notification: Connection to Gone refused: ServerNotFound", Exec("show"));

		Assert.Equal(NetGameState.Disconnected, NetGame.state);
		Assert.Null(GameObject.Find("ConnectingWindow"));
		Assert.NotNull(Object.FindObjectOfType<UI_MainMenu>());
	}

	[Fact]
	public void J7_QuickGameLooksUntilCancelledAndJoinsAServerWithRoom()
	{
		string data = Boot("2 4 4 FirstIsland Full House");
		Exec("click UI_MainMenu DoAction quick_game");
		// With only a full server listed, the search keeps looking until it is cancelled.
		Exec("frames 3");
		Assert.Contains("txt_lookingGame: LOOKING FOR GAME...", Exec("show"));
		Exec("click UI_MainMenu DoAction cancel_looking_game");
		Assert.Null(GameObject.Find("LookingGame"));

		// Bravo has room (1 of 8), so the next quick game joins it within one frame.
		File.AppendAllLines(GameServer.SettingPath, new[] { "3 1 8 FirstIsland Bravo" });
		Exec("click UI_MainMenu DoAction quick_game");
		Exec("frames 1");
		Assert.Equal(NetGameState.Playing, NetGame.state);
		Assert.NotNull(Object.FindObjectOfType<Scene_Play>());
	}

	[Fact]
	public void J9_QuitEndsTheProgramAndUnloadsEverySystem()
	{
		Boot();
		Exec("click UI_MainMenu DoAction quit");

		// Quit sets the loop's quit flag and unloads every system.
		Assert.True(EngineLoop.quitRequested);
		Assert.Equal(0, Core.GetLoadedSystemsCount());

		// The console is gone with its scene, and a later log line reaches no handler of it.
		Exec("frames 1");
		Assert.Null(Object.FindObjectOfType<VirtualDebugConsole>());
		// Standard error is captured around one log line to show that no handler of the gone
		// console still writes it.
		TextWriter stderr = System.Console.Error;
		StringWriter heard = new StringWriter();
		System.Console.SetError(heard);
		Debug.Log("a line after the console is gone");
		System.Console.SetError(stderr);
		Assert.Equal("", heard.ToString());
	}
}
