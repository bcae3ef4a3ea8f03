/*
 * Callbacks for character events: the local player's damage, firing, weapon switches and becoming
 * a spectator, and any player's spawn and death.
 */
using UnityEngine;

public interface IListener_Character
{
	void OnLocalPlayerBecameSpectator();

	void OnLocalPlayerDamage(Vector3 pos, DamageSource damageSource);

	void OnPlayerDeath(string nicknameVictim, string nicknameAttacker, ItemType weapon);

	void OnPlayerSpawn(PlayerCharacter character);

	void OnLocalPlayerFire(SlotType slot);

	void OnLocalPlayerChangedActiveWeapon(SlotType slotType);
}
