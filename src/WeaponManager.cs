using UnityEngine;

/// <summary>
/// The play scene's weapon prefabs, indexed by weaponId, and the shot effects: shells, blood and
/// bullet hits.
/// </summary>
public class WeaponManager : MonoBehaviour
{
	public static WeaponManager Singleton;

	public Weapon[] weapons;

	public GameObject pfb_shell;
	public GameObject shellsParent;
	public MyShellPooler shellsPooler;

	public ParticleStream stream_blood;
	public ParticleStream stream_bulletHit;

	void Awake()
	{
		Singleton = this;

		// The pooler reads pfb_shell and shellsParent through Singleton, so it comes after it.
		shellsPooler = new MyShellPooler();
	}

	/// <summary>
	/// A hidden copy of the weapon prefab; null for an id without a weapon (-1 means none).
	/// </summary>
	public Weapon instanceWeaponForId(int id)
	{
		Weapon def = getWeaponDefForId(id);
		if (def == null) return null;

		Weapon w = (Weapon)GameObject.Instantiate(def);
		w.gameObject.SetActive(false);
		return w;
	}

	public Weapon getWeaponDefForId(int id)
	{
		if (id < 0 || id >= weapons.Length) return null;
		return weapons[id];
	}

	/// <summary>
	/// Index of the first weapon for the item type, -1 when the item is no weapon.
	/// </summary>
	public int getIndexForitemType(ItemType t)
	{
		if (t == ItemType.None) return -1;

		for (int i = 0; i < weapons.Length; i++)
		{
			if (weapons[i].itemType == t) return i;
		}
		return -1;
	}

	public Weapon getWeaponDefForItemType(ItemType t)
	{
		return getWeaponDefForId(getIndexForitemType(t));
	}

	public bool isWeapon(ItemType t)
	{
		return getIndexForitemType(t) != -1;
	}

	public int getMaxClipSizeForItemType(ItemType t)
	{
		Weapon def = getWeaponDefForItemType(t);
		if (def == null) return 0;
		return def.maxClip;
	}

	/// <summary>
	/// A random weapon that fires bullets (no grenade).
	/// </summary>
	public int getRandomGunId()
	{
		int start = Random.Range(0, weapons.Length);
		for (int i = 0; i < weapons.Length; i++)
		{
			int id = (start + i) % weapons.Length;
			if (weapons[id].weaponClass != WeaponClass.Grenade) return id;
		}
		return -1;
	}

	public void doFX_BulletHit(Vector3 p, Vector3 normal, bool bHitCharacter)
	{
		ParticleStream s = bHitCharacter ? stream_blood : stream_bulletHit;
		if (s != null)
		{
			s.StreamParticleAt(p, Quaternion.LookRotation(normal));
		}
	}
}
