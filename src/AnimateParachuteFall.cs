using UnityEngine;

public class AnimateParachuteFall : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 p = transform.position;
		p.y -= Time.deltaTime * 5.0f;

		transform.position = p;
		
		// Removed once it has sunk below y = -100.
		if (p.y < -100.0f)
		{
			Destroy(gameObject);
		}
	}
}
