/*
 * A Game-group system that additively loads the "Additive_GameZone" scene on Load and unloads it
 * on Unload, with static queries against the registered GameZone. The queries check singleton,
 * which Load sets, while the gameZone field is set by GameZone itself in its Start.
 */
using System;
using QUAVABEX;
using UnityEngine;
using UnityEngine.SceneManagement;

public class System_GameZone : ISystem
{
	public static SystemGroup __group = SystemGroup.Game;

	public static System_GameZone singleton;

	public static GameZone gameZone;

	public override void Load()
	{
		base.Load();
		System_GameZone.singleton = this;
		SceneManager.LoadScene("Additive_GameZone", LoadSceneMode.Additive);
	}

	public override void Unload()
	{
		base.Unload();
		SceneManager.UnloadScene("Additive_GameZone");
		System_GameZone.singleton = null;
	}

	internal static bool isWithinGameZone(Vector3 position)
	{
		if (System_GameZone.singleton == null)
		{
			return false;
		}
		// Distance is measured on the XZ plane with height ignored, and a point exactly on the
		// radius counts as inside.
		Vector3 vector = position - System_GameZone.gameZone.transform.position;
		vector.y = 0f;
		float magnitude = vector.magnitude;
		if (magnitude > System_GameZone.gameZone.radius)
		{
			return false;
		}
		return true;
	}

	internal static Vector3 getRandomPointWithinZone()
	{
		if (System_GameZone.singleton == null)
		{
			// With no loaded system, each axis comes from the integer range -1000 to 999 because
			// the upper bound is exclusive.
			return new Vector3((float)UnityEngine.Random.RandomRange(-1000, 1000), (float)UnityEngine.Random.RandomRange(-1000, 1000), (float)UnityEngine.Random.RandomRange(-1000, 1000));
		}
		// A point in the unit circle is scaled by the radius, so results spread over the whole
		// disc at the zone's own height.
		Vector2 insideUnitCircle = UnityEngine.Random.insideUnitCircle;
		Vector3 a = System_GameZone.gameZone.transform.position + new Vector3(insideUnitCircle.x * System_GameZone.gameZone.radius, 0f, insideUnitCircle.y * System_GameZone.gameZone.radius);
		return a;
	}
}
