/*
 * Spawns an airdrop plane whose prefab, approach angle and altitude all derive from startTime, so
 * equal inputs produce the same flight. Start registers the manager in System_AirDrop.airDropMgr,
 * where AirDropPlane finds the box prefabs.
 */
using UnityEngine;

public class AirDropManager : MonoBehaviour 
{
	public AirDropPlane[] prefabsForPlanes;
	public AirDropBox[] prefabsForBoxes;
	float planeHeight = 90;
	int planeHeightVariation = 20;
	
	float planeScale = 1.0f;
	
	// Use this for initialization
	void Start () 
	{
		System_AirDrop.airDropMgr = this;
	}
	
	public void doAirDrop(Vector3 target, int boxID, int startTime)
	{
		int planeIndex = startTime % prefabsForPlanes.Length;
		AirDropPlane prefab = prefabsForPlanes[planeIndex];
	
		AirDropPlane plane = Instantiate(prefab) as AirDropPlane;
		// The plane starts 1000 units from the target in the direction (sin, cos) of startTime mod
		// 360 and faces back toward the target. For example, startTime 90 gives offset (1000,0,0)
		// and forward (-1,0,0).
		float angleInDegree = (float)(startTime % 360);
		float angleInRad = Mathf.Deg2Rad * angleInDegree;

		float dist = 1000.0f;
		Vector3 deltaOffset = new Vector3(Mathf.Sin(angleInRad) * dist, 0, Mathf.Cos(angleInRad) * dist);
		
		Vector3 destination = target + deltaOffset;
		
		// The altitude offset is (startTime*123)%40 made non-negative, giving heights from 70 to
		// 109. For example, startTime 1 gives 123%40=3, so y=73.
		int newNum = (startTime * 123) % 40;
		if (newNum < 0)
			newNum = -newNum;
		destination.y = planeHeight + (newNum - 20);
		
		Vector3 newForward = -deltaOffset.normalized;

		plane.transform.position = destination;
		plane.transform.forward = newForward;
		plane.transform.localScale = Vector3.one * planeScale;
		plane.target = target;
		plane.startTime = startTime;
		plane.boxID = boxID;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
