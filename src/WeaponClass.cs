/// <summary>
/// Kind of weapon; decides how it is held, animated and fired. HandGun is another name for Pistol.
/// </summary>
public enum WeaponClass
{
	Rifle,
	Pistol,
	HandGun = Pistol,
	Grenade
}
