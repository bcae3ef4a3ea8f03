using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game keeps its state in statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("Game")]
public class GameCollection
{
}

public static class GameFixture
{
	/// <summary>
	/// Boots the host into a fresh, empty data folder and returns that folder (boot it again with
	/// GameHost.Game.Boot(folder) for a restart on the same data).
	/// </summary>
	public static string Boot()
	{
		string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		GameHost.Game.Boot(data);
		return data;
	}

	/// <summary>
	/// Boots and starts an offline match in that game mode with that many bots, as the play dialog
	/// does, and refuses the free-gun offer; the caller runs the frames it needs after that.
	/// </summary>
	public static void PlayOffline(int mode, int bots)
	{
		Boot();
		Scene_Play.prefs_singleplayer_gamemode_id = mode;
		Scene_Play.prefs_singleplayer_num_opponents = bots;
		SceneManager.LoadScene("Play");
		EngineLoop.Run(5);
		Exec("click Dialog_FreeGun Response_No");
	}

	/// <summary>
	/// Runs a host command that must not fail.
	/// </summary>
	public static string Exec(string line)
	{
		string r = GameHost.Game.Exec(line);
		Assert.DoesNotContain("error:", r);
		return r;
	}

	public static void Press(string key)
	{
		Exec("key " + key + " down");
		Exec("key " + key + " up");
	}

	public static List<Character> Bots()
	{
		return Character.chars.FindAll(c => c.myAI != null);
	}

	/// <summary>
	/// The bot stops thinking and stands at p.
	/// </summary>
	public static Character Freeze(Character bot, Vector3 p)
	{
		bot.GetComponent<CharacterAI>().enabled = false;
		CharacterInput ci = bot.GetComponent<CharacterInput>();
		ci.forwardMove = 0f;
		ci.sideMove = 0f;
		ci.bAttack = false;
		bot.transform.position = p;
		return bot;
	}
}
