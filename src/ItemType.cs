/// <summary>
/// Every item kind. System_Items indexes its table by the value, so the values run from 0 without
/// gaps; None is 0.
/// </summary>
public enum ItemType
{
	None,
	WP_Makarov,
	WP_Ak47,
	WP_Revolver,
	WP_HeavyMachineGun,
	WP_G36,
	Grenade,
	Crowbar,
	Axe,
	Hammer,
	Adrenaline,
	Pills,
	Bandage,
	FirstAidKit,
	BottleOfWater,
	EnergyDrink,
	ColaDrink,
	Potato,
	Fish,
	Plank,
	Scrap,
	Vest1,
	Helmet_M88,
	Helmet_rx7gp,
	Helmet_Stanhelm,
	Helmet_AmericanFootball,
	Helmet_Barbute,
	Helmet_Spartan,
	Helmet_Bust,
	Ammo_9mm,
	Ammo2,
	Ammo3,
	Zone,
	Fists
}
