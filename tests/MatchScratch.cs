using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

[Collection("Game")]
public class MatchScratch
{
	ITestOutputHelper o;
	public MatchScratch(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Scratch()
	{
		List<string> logs = new List<string>();
		GameFixture.Boot();
		Application.LogCallback cb = (c, s, t) => { if (t != LogType.Log) logs.Add(t + ": " + c + "\n" + s); };
		Application.logMessageReceived += cb;
		Scene_Play.prefs_singleplayer_num_opponents = 4;
		Scene_Play.prefs_singleplayer_gamemode_id = 2;
		SceneManager.LoadScene("Play");
		EngineLoop.Run(5);
		o.WriteLine(GameHost.Game.Exec("click Dialog_FreeGun Response_No"));
		EngineLoop.Run(60);
		o.WriteLine(GameHost.Game.Exec("show"));
		foreach (Character c in Character.chars) o.WriteLine(c.name + " " + c.transform.position + " team " + c.team + " hp " + c.health + " wp " + c.wpState + " " + c.getWeaponName() + " chute " + (c.parachute != null));
		o.WriteLine("items " + ItemPickup.netItems.Count);
		Application.logMessageReceived -= cb;
		foreach (string l in logs) o.WriteLine(l);
	}
}
