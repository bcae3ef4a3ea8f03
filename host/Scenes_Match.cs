using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// The match: its start object, the camera and the managers with their prefabs (weapons,
		/// the character, the chute, item pickups, shells and hit effects).
		/// </summary>
		public static void Play()
		{
			Make.Add<Scene_Play>("Scene_Play");

			GameObject cam = Make.Go("MainCamera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<AutoCameraUpdater>();

			AddWeaponManager();
			AddCharactersManager();

			ItemManager im = Make.Add<ItemManager>("ItemManager");
			List<ItemPickup> pickups = new List<ItemPickup>();
			foreach (ItemType t in Enum.GetValues(typeof(ItemType)))
			{
				if (t == ItemType.None || t == ItemType.Zone || t == ItemType.Fists)
				{
					continue;
				}
				GameObject p = Make.Prefab("Pickup_" + t);
				Box(p, new Vector3(0.4f, 0.3f, 0.4f), new Vector3(0f, 0.15f, 0f));
				p.AddComponent<ItemPickup>().itemType = t;
				pickups.Add(p.GetComponent<ItemPickup>());
			}
			im.pickups = pickups.ToArray();
		}

		static void AddWeaponManager()
		{
			WeaponManager wm = Make.Add<WeaponManager>("WeaponManager");
			// id = index, as Character.testWeapon_* number them: 0 rifle, 1 pistol, 2 grenade, 3 Makarov.
			wm.weapons = new Weapon[]
			{
				WeaponPrefab(0, "AK47", ItemType.WP_Ak47, WeaponClass.Rifle, 30, 20, 0.1f, false, new Vector3(-79.452f, -53.359f, -131.68f)),
				WeaponPrefab(1, "Revolver", ItemType.WP_Revolver, WeaponClass.Pistol, 6, 35, 0.5f, true, new Vector3(106.227f, -42.125f, -47.48199f)),
				WeaponPrefab(2, "Grenade", ItemType.Grenade, WeaponClass.Grenade, 1, 80, 1f, true, Vector3.zero),
				WeaponPrefab(3, "Makarov", ItemType.WP_Makarov, WeaponClass.Pistol, 8, 15, 0.3f, true, new Vector3(-109.767f, -205.584f, 28.20699f)),
				WeaponPrefab(4, "G36", ItemType.WP_G36, WeaponClass.Rifle, 30, 18, 0.09f, false, new Vector3(5.873f, -6.262f, -352.078f)),
				WeaponPrefab(5, "M249", ItemType.WP_HeavyMachineGun, WeaponClass.Rifle, 100, 15, 0.08f, false, new Vector3(-11.547f, 82.383f, 94.59701f)),
			};
			wm.pfb_shell = Make.Prefab("Shell");
			wm.shellsParent = Make.Go("Shells", wm.transform);
			wm.stream_blood = Make.Add<ParticleStream>("BloodStream", wm.transform);
			wm.stream_blood.pfb_particle = Make.Prefab("BloodFX");
			wm.stream_bulletHit = Make.Add<ParticleStream>("BulletHitStream", wm.transform);
			wm.stream_bulletHit.pfb_particle = Make.Prefab("BulletHitFX");
		}

		/// <summary>
		/// heldEuler is the weapon's local rotation in the hand (Character.attachWeapon); the muzzle,
		/// whose right axis is the barrel, is turned so that it points where the hand looks.
		/// </summary>
		static Weapon WeaponPrefab(int id, string uiName, ItemType item, WeaponClass wc, int maxClip, int damage, float fireRate, bool semiAuto, Vector3 heldEuler)
		{
			GameObject go = Make.Prefab("WP_" + uiName);
			Weapon w = go.AddComponent<Weapon>();
			w.weaponId = id;
			w.uiName = uiName;
			w.itemType = item;
			w.ammoType = wc == WeaponClass.Grenade ? ItemType.Grenade : ItemType.Ammo_9mm;
			w.weaponClass = wc;
			w.maxClip = maxClip;
			w.damage = damage;
			w.fireRate = fireRate;
			w.bSemiAuto = semiAuto;
			if (wc != WeaponClass.Grenade)
			{
				GameObject muzzle = Make.Go("Muzzle", go.transform);
				muzzle.transform.localRotation = Quaternion.Inverse(Quaternion.Euler(heldEuler)) * Quaternion.Euler(0f, -90f, 0f);
				muzzle.SetActive(false);
			}
			return w;
		}

		/// <summary>
		/// The character manager with the character prefab (its named bones, animator and clothes),
		/// the animator controller and the chute; the garage uses it too.
		/// </summary>
		static void AddCharactersManager()
		{
			CharactersManager cm = Make.Add<CharactersManager>("CharactersManager");
			cm.characters = new GameObject[] { CharacterPrefab() };
			cm.animCtrl = AnimatorController();
			cm.pfb_chute = Make.Prefab("Parachute");
		}

		/// <summary>
		/// The rig is in centimetres (bb_male scaled 0.01). Spine bones turn their local z to the
		/// body's right, so CharacterAnimator's spine pitch bends the upper body forward and back;
		/// the right hand looks where the body looks.
		/// </summary>
		static GameObject CharacterPrefab()
		{
			GameObject ch = Make.Prefab("Character");
			ch.AddComponent<Animator>();
			Transform rig = Make.Go("bb_male", ch.transform).transform;
			rig.localScale = Vector3.one * 0.01f;
			Transform pelvis = Bone("bb_male_Pelvis", rig, new Vector3(0f, 95f, 0f), Vector3.zero);
			Transform spine = Bone("bb_male_Spine", pelvis, new Vector3(0f, 10f, 0f), new Vector3(0f, 90f, 0f));
			Transform spine1 = Bone("bb_male_Spine1", spine, new Vector3(0f, 15f, 0f), Vector3.zero);
			Transform neck = Bone("bb_male_Neck", spine1, new Vector3(0f, 25f, 0f), Vector3.zero);
			Bone("bb_male_Head", neck, new Vector3(0f, 10f, 0f), Vector3.zero);
			Bone("bb_male_RightHand", spine1, new Vector3(-30f, 5f, 25f), new Vector3(0f, -90f, 0f));
			AddClothes(ch);
			return ch;
		}

		static Transform Bone(string name, Transform parent, Vector3 pos, Vector3 euler)
		{
			Transform t = Make.Go(name, parent).transform;
			t.localPosition = pos;
			t.localEulerAngles = euler;
			return t;
		}

		/// <summary>
		/// Layer 0 the legs, layer 1 the torso: bool parameter -> state, clip length in seconds.
		/// </summary>
		static RuntimeAnimatorController AnimatorController()
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController();
			c.AddState(0, "Idle_Unarmed", "bUnarmedIdle", 1f);
			c.AddState(0, "Crouch_Idle", "bUnarmedCrouchIdle", 1f);
			c.AddState(0, "Run_Forward", "bUnarmedRunForward", 0.7f);
			c.AddState(0, "InAir", "bInAir", 1f);
			c.AddState(0, "Crouch_Walk_Forward", "bCrouchWalkForward", 1f);
			c.AddState(0, "PistolStrafeRight", "bPistolStrafeRight", 0.7f);
			c.AddState(0, "PistolStrafeLeft", "bPistolStrafeLeft", 0.7f);
			c.AddState(0, "CrouchStrafeLeft", "bCrouchStrafeLeft", 1f);
			c.AddState(0, "CrouchStrafeRight", "bCrouchStrafeRight", 1f);
			c.AddState(0, "Sprint_Forward", "bSprintForward", 0.6f);
			c.AddState(0, "Sitting", "bSittingIdle", 1f);
			c.AddState(1, "Unarmed", "bTorsoUnarmed", 1f);
			c.AddState(1, "UnarmedRunForward", "bTorsoUnarmedRunForward", 0.7f);
			c.AddState(1, "RifleIdle", "bTorsoRifleIdle", 1f);
			c.AddState(1, "RifleAim", "bTorsoRifleAim", 1f);
			c.AddState(1, "RifleReload", "bTorsoRifleReload", 2f);
			c.AddState(1, "RifleRaiseFromShoulderToLower", "bTorsoRifleRaiseFromShoulderToLower", 0.9f);
			c.AddState(1, "RiflePutBackToShoulderFromLower", "bTorsoRiflePutBackToShoulderFromLower", 1.6f);
			c.AddState(1, "PistolIdle", "bTorsoPistolIdle", 1f);
			c.AddState(1, "PistolAim", "bTorsoPistolAim", 1f);
			c.AddState(1, "PistolReload", "bTorsoPistolReload", 1.8f);
			c.AddState(1, "Throw", "bTorsoThrow", 1.2f);
			c.AddState(1, "MeleePunch", "bTorsoMeleePunch", 0.6f);
			c.AddState(1, "MeleePunchMirrored", "bTorsoMeleePunchMirrored", 0.6f);
			return c;
		}

		/// <summary>
		/// The island: ground, spawn points, bots' camp spots, a door and a car, around the zone's
		/// centre (500, 0, 500).
		/// </summary>
		public static void Additive_FirstIsland()
		{
			GameObject ground = Make.Go("Ground");
			ground.tag = "Terrain";
			ground.transform.position = new Vector3(500f, -0.5f, 500f);
			ground.AddComponent<BoxCollider>().size = new Vector3(1000f, 1f, 1000f);

			Transform zone = Make.Add<RespawnZone>("RespawnZone").transform;
			for (int i = 0; i < 12; i++)
			{
				float a = i * 30f * Mathf.Deg2Rad;
				Make.Go("SpawnPoint" + i, zone).transform.position = new Vector3(500f + Mathf.Sin(a) * 40f, 1f, 500f + Mathf.Cos(a) * 40f);
			}

			for (int i = 0; i < 8; i++)
			{
				float a = (i * 45f + 20f) * Mathf.Deg2Rad;
				Make.Add<AI_CampSpot>("CampSpot" + i).transform.position = new Vector3(500f + Mathf.Sin(a) * 20f, 0f, 500f + Mathf.Cos(a) * 20f);
			}

			GameObject door = Make.Go("Door");
			door.transform.position = new Vector3(480f, 0f, 500f);
			Box(door, new Vector3(1f, 2f, 0.1f), new Vector3(0.5f, 1f, 0f));
			Mesh leaf = new Mesh();
			leaf.bounds = new Bounds(new Vector3(0.5f, 1f, 0f), new Vector3(1f, 2f, 0.1f));
			door.AddComponent<MeshFilter>().sharedMesh = leaf;
			door.AddComponent<MeshRenderer>();
			door.AddComponent<Door>().netDoorID = 1;

			AddCar(null, new Vector3(520f, 0.5f, 470f));
		}

		public static void Additive_AI()
		{
			Make.Add<AIManager>("AIManager");
		}

		/// <summary>
		/// The match's rules and its airdrops: a plane prefab and a box prefab with its chute and
		/// smoke.
		/// </summary>
		public static void Additive_MainPlay()
		{
			Make.Add<MainPlay>("MainPlay");

			AirDropManager adm = Make.Add<AirDropManager>("AirDropManager");
			adm.prefabsForPlanes = new AirDropPlane[] { Make.Prefab("AirDropPlane").AddComponent<AirDropPlane>() };
			GameObject box = Make.Prefab("AirDropBox");
			Box(box, new Vector3(1f, 1f, 1f), new Vector3(0f, 0.5f, 0f));
			AirDropBox adb = box.AddComponent<AirDropBox>();
			adb.chute = Make.Go("BoxChute", box.transform);
			adb.chute.transform.localPosition = new Vector3(0f, 3f, 0f);
			Make.Go("WhiteSmoke", box.transform);
			adm.prefabsForBoxes = new AirDropBox[] { adb };
		}

		public static void Additive_GameZone()
		{
			Make.Add<GameZone>("GameZone");
		}

		static BoxCollider Box(GameObject go, Vector3 size, Vector3 center)
		{
			BoxCollider b = go.AddComponent<BoxCollider>();
			b.size = size;
			b.center = center;
			return b;
		}
	}
}
