using UnityEngine;

/// <summary>
/// A weapon prefab's values; instances are held in the character's right hand.
/// fireRate is the time in seconds between two shots.
/// </summary>
public class Weapon : MonoBehaviour
{
	public int weaponId;
	public ItemType itemType;
	public ItemType ammoType;
	public WeaponClass weaponClass;
	public string uiName;

	public int maxClip;
	public int damage;
	public float fireRate;
	public bool bSemiAuto;
}
