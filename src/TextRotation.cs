using UnityEngine;

public class TextRotation : MonoBehaviour 
{
	Vector3 eu;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Copies only the camera yaw and keeps X and Z at zero, so text turns to face the view but
		// stays upright.
		eu.y = Camera.main.transform.eulerAngles.y;
		transform.eulerAngles = eu;
	}
}
