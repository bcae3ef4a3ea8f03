/// <summary>
/// Team of a character in TeamDeathMatch; None outside it.
/// </summary>
public enum AITeam
{
	None,
	Blues,
	Reds
}
