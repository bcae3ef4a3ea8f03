using UnityEngine;

/// <summary>
/// The character's sound events. There is no audio device, so nothing is played.
/// </summary>
public class CharacterAudio : MonoBehaviour
{
	public enum GroundType
	{
		None,
		Default,
		Terrain,
		Road
	}

	public void OnShoot(bool bLocalPlayer, ItemType t, Weapon w)
	{
	}

	public void OnDryFireShoot(bool bLocalPlayer, ItemType t, Weapon w)
	{
	}

	public void OnReload(bool bLocalPlayer, ItemType t, Weapon w)
	{
	}

	public void OnHideWeapon(bool bLocalPlayer, ItemType t)
	{
	}

	public void OnJump(bool bLocalPlayer)
	{
	}

	public void OnPlayerLanded(bool bLocalPlayer, GroundType g)
	{
	}

	public void OnPlayerWalking(bool bLocalPlayer, GroundType g, float intensity)
	{
	}

	public void OnPickupItem(bool bLocalPlayer, ItemType t)
	{
	}
}
