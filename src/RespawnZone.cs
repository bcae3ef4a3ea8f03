using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A map's spawn area; its children are the spawn points.
/// </summary>
public class RespawnZone : MonoBehaviour
{
	/// <summary>
	/// Of all spawn points of all zones, the one farthest from every character; the search starts
	/// at a random point, so equal points are picked at random. Vector3.zero when the map has none.
	/// </summary>
	public static Vector3 getRandomSpawnPoint_FarFromOthers()
	{
		List<Transform> points = new List<Transform>();
		RespawnZone[] zones = (RespawnZone[])GameObject.FindObjectsOfType(typeof(RespawnZone));
		for (int i = 0; i < zones.Length; i++)
		{
			for (int k = 0; k < zones[i].transform.childCount; k++)
			{
				points.Add(zones[i].transform.GetChild(k));
			}
		}

		if (points.Count == 0) return Vector3.zero;

		int start = Random.Range(0, points.Count);
		Vector3 best = points[start].position;
		float bestDist = -1f;
		for (int i = 0; i < points.Count; i++)
		{
			Vector3 p = points[(start + i) % points.Count].position;
			float d = Character.findMinDistSQUAREToAnyChar(p);
			if (d > bestDist)
			{
				bestDist = d;
				best = p;
			}
		}
		return best;
	}
}
