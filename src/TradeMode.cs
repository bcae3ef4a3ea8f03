/// <summary>
/// Which way UI_Trade moves items; Both takes from the trader and gives to it.
/// </summary>
public enum TradeMode
{
	Both
}
