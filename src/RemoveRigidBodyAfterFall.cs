using UnityEngine;

/// <summary>
/// Removes the object's Rigidbody, and then itself, once the object has stayed near rest for more
/// than 0.1s, as a dropped pickup that has landed.
/// </summary>
public class RemoveRigidBodyAfterFall : MonoBehaviour
{
	float timeSinceNoVel = 0;

	void Update()
	{
		Rigidbody rb = GetComponent<Rigidbody>();
		if (rb == null)
		{
			Destroy(this);
			return;
		}

		if (rb.velocity.sqrMagnitude < 0.001f)
		{
			timeSinceNoVel += Time.deltaTime;
			if (timeSinceNoVel > 0.1f)
			{
				Destroy(rb);
				Destroy(this);
			}
		}
		else
		{
			timeSinceNoVel = 0;
		}
	}
}
