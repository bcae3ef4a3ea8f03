using UnityEngine;

/// <summary>
/// Something the local player can use when near it and looking at it (doors, pickups, boxes).
/// </summary>
public interface Interactionable
{
	GameObject GetTarget();
	Vector3 GetInteractionablePosition();
	string GetHint();
	bool GetState();
	InteractionIconType GetInteractionIcoType();
	void OnLocalPlayerInteraction();
}
