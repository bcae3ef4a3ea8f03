using System;
using System.IO;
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
}
