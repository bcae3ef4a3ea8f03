/*
 * Makes a dropped crate a rotation-locked physics body and adds a BoxOfItems tagged with boxID.
 * Once the crate has stayed nearly motionless for more than 0.1 s, it removes the Rigidbody,
 * detaches the parachute to fall on its own and shows the smoke.
 */
using UnityEngine;

public class AirDropBox : MonoBehaviour 
{
	public GameObject chute;
	public int boxID;
	GameObject smoke;
	
	// Use this for initialization
	void Start () 
	{
		rb = gameObject.AddComponent<Rigidbody>();
		rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		BoxOfItems box = gameObject.AddComponent<BoxOfItems>();
		box.cameFromAirDrop = true;
		box.netBoxID = boxID;
			
		// Expects a child named WhiteSmoke, which stays hidden until landing.
		smoke = transform.FindChild("WhiteSmoke").gameObject;
		smoke.active = false;
	}
	
	Rigidbody rb = null;
	
	bool bLanded = false;
	float timeSinceNoVel = 0;
	
	// Update is called once per frame
	void Update () 
	{
		if (!bLanded && rb != null)
		{
			// A squared speed under 0.001 means a speed below about 0.032 units per second.
			if (rb.velocity.sqrMagnitude < 0.001f)
			{
				timeSinceNoVel += Time.deltaTime;
				if (timeSinceNoVel > 0.1f)
				{
					Destroy(rb);
					bLanded = true;
					chute.transform.SetParent(null);
					chute.AddComponent<AnimateParachuteFall>();
					smoke.active = true;
				}
			}
			else
			{
				timeSinceNoVel = 0;
			}
		}
	}
}
