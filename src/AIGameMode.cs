/// <summary>
/// Offline game mode, in the order of the play dialog's dropdown, whose index is cast to it.
/// </summary>
public enum AIGameMode
{
	DeathMatch,
	AllVsPlayer,
	TeamDeathMatch
}
