/// <summary>
/// Icon of the interaction hint.
/// </summary>
public enum InteractionIconType
{
	Pickup,
	Door,
	Airdrop,
	Chest
}
