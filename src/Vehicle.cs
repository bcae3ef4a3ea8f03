/*
 * Describes a vehicle as lists of swappable parts and wheels, and exposes it to the interaction
 * system so that a nearby player can get in. Each VehicleComponent toggles between an intact and a
 * damaged GameObject. The Vehicle registers itself on Start and unregisters on OnDestroy. For
 * entering, it finds a point beside the door that matches the seat, or falls back to a point above
 * its origin.
 */
using UnityEngine;
using System.Collections.Generic;


public class VehicleComponent
{
	public Vehicle owner;

	public string name;

	public bool bDamaged;
	public VehicleComponentType type;
    public GameObject ok;
    public GameObject dam;


	public VehicleComponentSide side;

	
	/// <summary>
	/// Hides both objects first, so at most one is shown afterwards; if the chosen object is null,
	/// neither is visible.
	/// </summary>
	public void SetState(bool damaged)
	{
		if (ok != null) ok.SetActive(false);
		if (dam != null) dam.SetActive(false);

		if (damaged)
		{
			if (dam != null) dam.SetActive(true);
		}
		else
		{
			if (ok != null) ok.SetActive(true);
		}
	}

	public void Repair()
	{
		SetState(false);
	}
}

public class VehicleWheel
{
	public WheelAlignment alignment;

	public GameObject renderWheel;
	public WheelCollider collider;

	/// <summary>
	/// Alignment is a flag set, so several of these can be true at once, such as Left together with
	/// Front.
	/// </summary>
	public bool IsLeftHand { get { return (alignment & WheelAlignment.Left) == WheelAlignment.Left; } }
	public bool IsRightHand { get { return (alignment & WheelAlignment.Right) == WheelAlignment.Right; } }

	public bool IsFront { get { return (alignment & WheelAlignment.Front) == WheelAlignment.Front; } }
	public bool IsMid { get { return (alignment & WheelAlignment.Mid) == WheelAlignment.Mid; } }
	public bool IsRear { get { return (alignment & WheelAlignment.Rear) == WheelAlignment.Rear; } }
}

public class Vehicle : MonoBehaviour, Interactionable {
    public Transform ped_frontseat;
    public Transform ped_backseat;

    void Start()
    {
        if (System_Interaction.singleton != null)
            System_Interaction.singleton.RegisterInteraction(this);
    }

    void OnDestroy()
    {
        if (System_Interaction.singleton != null)
            System_Interaction.singleton.UnregisterInteraction(this);
    }

    public GameObject GetTarget() { return gameObject; }
    public Vector3 GetInteractionablePosition() { return GetNearVehiclePositionForSeat(0); }
    public string GetHint() { return "GET IN"; }
    /// <summary>
    /// Offers the interaction only while the player is not already in a vehicle.
    /// </summary>
    public bool GetState() { return !PlayerCharacter.Singleton.ch.isInVehicle(); }
    public InteractionIconType GetInteractionIcoType() { return InteractionIconType.Door; }
    public void OnLocalPlayerInteraction() { PlayerCharacter.Singleton.ch.warpToVehicle(this, 0); }
    
	public List<VehicleComponent> components = new List<VehicleComponent>();

	public List<VehicleWheel> wheels = new List<VehicleWheel>();

	/// <summary>
	/// Walks backwards so that RemoveAt does not shift entries not yet visited. Matching uses the
	/// intact object's name, so parts whose ok object is null are never removed.
	/// </summary>
	public void RemoveAllComponentsNameStartsWith(string name)
	{
		for (int i = components.Count - 1; i >= 0; i--)
		{
			var comp = components[i];
			if (comp.ok != null)
			{
				if (comp.ok.name.StartsWith(name))
				{
					Destroy(comp.ok);
					if (comp.dam != null) Destroy(comp.dam);
					components.RemoveAt(i);
				}
			}
		}
	}

    private Vector3 GetNearVehiclePosition()
    {
        return gameObject.transform.position + new Vector3(0f, 2f, 0f);
    }

    public Vector3 GetNearVehiclePositionForSeat(int seat)
    {
        Vector3 final;
        // Distance along the door's right axis: it is subtracted for left doors (seats 0 and 2)
        // and added for right doors (seats 1 and 3).
        float fedge = 0.9f;
        foreach (var c in components)
        {
            if (c.type != VehicleComponentType.Door) continue;

            else if (seat == 0 && c.name.StartsWith("door_lf"))
            {
                // A matching door with no intact object ends the search and falls back to the
                // generic position, even if a later component would also match.
                if (c.ok == null) break;
                final = c.ok.transform.position;
                final -= c.ok.transform.right * fedge;
                return final;
            }
            else if (seat == 1 && c.name.StartsWith("door_rf"))
            {
                if (c.ok == null) break;
                final = c.ok.transform.position;
                final += c.ok.transform.right * fedge;
                return final;
            }

            else if (seat == 2 && c.name.StartsWith("door_lr"))
            {
                if (c.ok == null) break;
                final = c.ok.transform.position;
                final -= c.ok.transform.right * fedge;
                return final;
            }
            else if (seat == 3 && c.name.StartsWith("door_rr"))
            {
                if (c.ok == null) break;
                final = c.ok.transform.position;
                final += c.ok.transform.right * fedge;
                return final;
            }
        }

        return GetNearVehiclePosition();
    }

    /// <summary>
    /// Seats 0 and 2 mirror the stored seat's x; seats 1 and 3 use it as stored. For example, a
    /// front seat at (0.4, 0.5, 0.2) gives (-0.4, 0.5, 0.2) for seat 0. Negative seats and seats
    /// above 3 match no case and return zero.
    /// </summary>
    public Vector3 GetSeatLocalPosition(int seat)
	{
        if (seat < 2)
        {
            if (ped_frontseat == null) return Vector3.zero;
            if (seat == 0)
            {
                var pos = ped_frontseat.localPosition;
                pos.x = -pos.x;
                return pos;
            }
            if (seat == 1)
            {
                var pos = ped_frontseat.localPosition;
                return pos;
            }
        }
        if (seat >= 2)
        {
            if (ped_backseat == null) return Vector3.zero;
            if (seat == 2)
            {
                var pos = ped_backseat.localPosition;
                pos.x = -pos.x;
                return pos;
            }
            if (seat == 3)
            {
                var pos = ped_backseat.localPosition;
                return pos;
            }
        }

        return Vector3.zero;
	}

	public GameObject GetWheel(int i)
	{
		return new GameObject();
	}

	public int GetWheelCount()
	{
		return wheels.Count;
	}
};
