/// <summary>
/// One scoreboard row.
/// </summary>
public struct PlayerSummary
{
	public string nickname;
	public int rank;
	public int kills;
}
