/*
 * Checks the first start: that booting reaches the main menu with its systems created and the
 * cloth palette filled from ClothColors.txt, and that the console host runs commands read from
 * standard input until quit.
 */
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class StartTests
{
	[Fact]
	public void MainMenuStartsTheSystemsAndShowsTheDefaultName()
	{
		// An empty palette array means any colour checked below must have been filled during this
		// boot.
		System_Main.clothColorId = new FastColor[System_Main.clothColorNum];
		GameFixture.Boot();

		Assert.NotNull(Core.singleton);
		Assert.NotNull(System_InputAction.singleton);
		Assert.NotNull(System_LoadScreen.singleton.loadScreen);
		Assert.False(System_LoadScreen.singleton.loadScreen.gameObject.activeSelf);
		Assert.NotNull(System_MainMenu.singleton.ui_mainMenu);
		Assert.NotNull(Object.FindObjectOfType<GarageController>());
		Assert.Contains(": Unknown Player", GameHost.Game.Exec("show"));

		// Row 5 of the file holds a palette index followed by its red, green and blue values.
		string[] line = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "ClothColors.txt"))[5].Split(' ');
		FastColor c = System_Main.clothColorId[int.Parse(line[0])];
		Assert.Equal(new[] { int.Parse(line[1]), int.Parse(line[2]), int.Parse(line[3]) }, new int[] { c.r, c.g, c.b });
	}

	[Fact]
	public void HostPrintsThePlayersNameAndStopsOnQuit()
	{
		// A new folder per run, so no earlier saved state is found.
		string data = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
		StringWriter output = new StringWriter();
		TextReader stdin = System.Console.In;
		TextWriter stdout = System.Console.Out;
		System.Console.SetIn(new StringReader("show\nquit\nshow\n"));
		System.Console.SetOut(output);
		try
		{
			GameHost.Program.Main(new[] { "--data", data });
		}
		finally
		{
			System.Console.SetIn(stdin);
			System.Console.SetOut(stdout);
		}

		// Quit stops the host, so the second show prints nothing and only one line ends with the
		// default name.
		Assert.Single(output.ToString().Split('\n'), l => l.EndsWith(": Unknown Player"));
		Assert.True(File.Exists(Path.Combine(data, "InputActions.txt")));
	}
}
