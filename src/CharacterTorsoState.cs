/// <summary>
/// Upper-body animation state: weapon poses, reloads, throws and punches.
/// </summary>
public enum CharacterTorsoState
{
	Unarmed,
	UnarmedRunForward,
	RifleIdle,
	RifleAim,
	RifleReload,
	RifleRaiseFromShoulderToLowerHold,
	RiflePutBackToShoulderFromLower,
	PistolIdle,
	PistolAim,
	PistolReload,
	Throw,
	MeleePunch,
	MeleePunchMirrored
}
