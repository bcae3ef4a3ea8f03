/// <summary>
/// What an item is for; decides where it can be equipped and whether it can be used.
/// </summary>
public enum ItemClass
{
	None,
	Standard,
	Consumable,
	Ammo,
	Gun,
	MeleeWeapon,
	Throwable,
	Helmet,
	Vest
}
