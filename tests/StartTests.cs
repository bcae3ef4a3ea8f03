using System.IO;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class StartTests
{
	[Fact]
	public void MainMenuStartsTheSystemsAndShowsTheDefaultName()
	{
		System_Main.clothColorId = new FastColor[System_Main.clothColorNum];
		GameFixture.Boot();

		Assert.NotNull(Core.singleton);
		Assert.NotNull(System_InputAction.singleton);
		Assert.NotNull(System_LoadScreen.singleton.loadScreen);
		Assert.False(System_LoadScreen.singleton.loadScreen.gameObject.activeSelf);
		Assert.NotNull(System_MainMenu.singleton.ui_mainMenu);
		Assert.NotNull(Object.FindObjectOfType<GarageController>());
		Assert.Contains(": Unknown Player", GameHost.Game.Exec("show"));

		string[] line = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "ClothColors.txt"))[5].Split(' ');
		FastColor c = System_Main.clothColorId[int.Parse(line[0])];
		Assert.Equal(new[] { int.Parse(line[1]), int.Parse(line[2]), int.Parse(line[3]) }, new int[] { c.r, c.g, c.b });
	}
}
