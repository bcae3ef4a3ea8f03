using UnityEngine;

/// <summary>
/// Destroys its GameObject once timeout, counted down in seconds, goes below zero. The default is
/// 10.
/// </summary>
public class RemoveAfterTime : MonoBehaviour 
{
	public float timeout = 10f;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		timeout -= Time.deltaTime;

		if (timeout < 0)
		{
			Destroy(gameObject);
		}
	}
}
