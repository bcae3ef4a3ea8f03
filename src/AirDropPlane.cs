/*
 * Flies straight along its forward direction at 100 units per second. It drops one box, made from
 * the first box prefab and tagged with boxID, above the target at the plane's own height. The drop
 * happens when the horizontal distance to the target starts growing or falls under about 0.71
 * units.
 */
using UnityEngine;

public class AirDropPlane : MonoBehaviour 
{
	public int startTime;
	public int boxID;
	
	float speed = 100.0f;
	
	internal Vector3 target;
	bool bDroppedCargo = false;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	/// <summary>
	/// Starts at MaxValue so the first frame can never look like the plane is moving away.
	/// </summary>
	float prevDistanceToDestinationSQ = float.MaxValue;
	
    void doCargoDrop()
	{
		GameObject box = GameObject.Instantiate(System_AirDrop.airDropMgr.prefabsForBoxes[0].gameObject) as GameObject;
		
		Vector3 dropTarget = target;
		dropTarget.y = transform.position.y;
		
		box.transform.position = dropTarget;
		
		AirDropBox abox = box.GetComponent<AirDropBox>();
		// Adds AirDropBox if the prefab lacks one, so boxID can always be assigned.
		if( abox == null )
			abox = box.AddComponent<AirDropBox>();
		abox.boxID = boxID;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!bDroppedCargo)
		{
			//do cargo drop event
			{
				Vector3 d = target - transform.position;
				d.y = 0;
				float dist2 = d.sqrMagnitude;
				
				// Detecting a growing distance catches the pass over the target even when one
				// frame's step jumps past it.
				if (dist2 > prevDistanceToDestinationSQ || dist2 < 0.5f)
				{
					doCargoDrop();
					
					bDroppedCargo = true;
				}
				
				prevDistanceToDestinationSQ = dist2;
			}
		}
		
		transform.position += transform.forward * speed * Time.deltaTime;
		
		Debug.DrawLine(transform.position, target);
	}
}
