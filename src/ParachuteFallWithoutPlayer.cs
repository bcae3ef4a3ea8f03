using UnityEngine;

/// <summary>
/// Sinks at one unit per second and destroys itself once below y = -10.
/// </summary>
public class ParachuteFallWithoutPlayer : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.Translate(0, -Time.deltaTime, 0);
		if (transform.position.y < -10)
		{
			Destroy(gameObject);
		}
	}
}
