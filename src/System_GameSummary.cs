/// <summary>
/// Holds the round-end scoreboard and the player's own summary; both windows sit in the HUD's
/// scene and register themselves here in Awake.
/// </summary>
public class System_GameSummary : ISystem
{
	public static SystemGroup __group = SystemGroup.Game;

	public static System_GameSummary singleton;

	public UI_GameSummary ui_gameSummary;

	public UI_PlayerSummary ui_playerSummary;

	public override void Load()
	{
		base.Load();
		singleton = this;
	}

	public override void Unload()
	{
		base.Unload();
		singleton = null;
	}
}
