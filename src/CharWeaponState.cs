/// <summary>
/// What the character's hands are doing. None is another name for NoWeapon.
/// </summary>
public enum CharWeaponState
{
	NoWeapon,
	None = NoWeapon,
	Idle,
	Raise,
	Lower,
	Reload,
	ThrowGrenade,
	Melee,
	MeleeMirrored
}
