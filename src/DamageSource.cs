/// <summary>
/// Where damage to the local player came from. Zone damage has no position, so it is the default
/// value, which the HUD shows without a direction arrow.
/// </summary>
public enum DamageSource
{
	Zone,
	Character
}
