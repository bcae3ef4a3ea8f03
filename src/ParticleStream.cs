using UnityEngine;

/// <summary>
/// Puts a short-lived copy of an effect prefab at a point (blood, bullet hits).
/// </summary>
public class ParticleStream : MonoBehaviour
{
	public GameObject pfb_particle;
	public float lifeTime = 1f;

	public void StreamParticleAt(Vector3 p, Quaternion rot)
	{
		if (pfb_particle == null) return;

		GameObject g = (GameObject)GameObject.Instantiate(pfb_particle, p, rot);
		g.transform.SetParent(transform, true);
		g.active = true;

		RemoveAfterTime rat = g.AddComponent<RemoveAfterTime>();
		rat.timeout = lifeTime;
	}
}
