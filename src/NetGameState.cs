/// <summary>
/// Connection state of NetGame; an offline match runs while Disconnected.
/// </summary>
public enum NetGameState
{
	Disconnected,
	Playing
}
