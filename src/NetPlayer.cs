using UnityEngine;

/// <summary>
/// Marks a character played by another client: its id on the server and its last move.
/// </summary>
public class NetPlayer : MonoBehaviour
{
	public int playerID;
	public Vector3 lastMoveDelta;
}
