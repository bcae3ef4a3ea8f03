/*
 * Places and sizes the object that marks the playable circle; Start registers it with
 * System_GameZone and sets a default center and radius.
 */
using QUAVABEX;
using UnityEngine;

public class GameZone : MonoBehaviour
{
	private float zoneHeight = 120f;

	public float radius;

	private void Start()
	{
		System_GameZone.gameZone = this;
		this.SetPos(new Vector3(500f, 0f, 500f));
		this.SetRadius(1000f);
	}

	public void SetRadius(float f)
	{
		this.radius = f;
		// The scale holds the diameter on X and Z at a fixed height; radius 1000 gives (2000, 120,
		// 2000).
		Vector3 localScale = new Vector3(this.radius * 2f, this.zoneHeight, this.radius * 2f);
		base.transform.localScale = localScale;
	}

	public void SetPos(Vector3 v)
	{
		base.transform.position = v;
	}
}
