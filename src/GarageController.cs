/*
 * Builds a posed, non-playable copy of the player character at a spawn point for the garage screen
 * and dresses it with the saved clothing choices. Start spawns character 0 and removes its
 * Character and CharacterController components. It then sets a fixed animation, parents the copy
 * under presentationChrSpawn and applies clothing indexes and color ids read from
 * System_SimplyData. Nothing is built if presentationChr is already set.
 */
using System;
using QUAVABEX;
using UnityEngine;

public class GarageController : MonoBehaviour
{
	private Character presentationChr;

	public Transform presentationChrSpawn;

	private static bool wasFirstTimeSetup;

	private void Start()
	{
		if (this.presentationChr == null)
		{
			this.presentationChr = CharactersManager.instance.spawnCharacter(0, this.presentationChrSpawn.position, false, false).GetComponent<Character>();
			// Unity's Destroy takes effect at the end of the frame, so the calls on
			// presentationChr below still reach the existing Character component.
			UnityEngine.Object.Destroy(this.presentationChr.gameObject.GetComponent<Character>());
			UnityEngine.Object.Destroy(this.presentationChr.gameObject.GetComponent<CharacterController>());
			this.presentationChr.enableAnimationOverride();
			this.presentationChr.setAnimation(CharacterState.UnarmedIdle);
			this.presentationChr.setTorsoAnimation(CharacterTorsoState.MeleePunch);
			this.presentationChr.setBAllowHeadLook(false);
			this.presentationChr.transform.SetParent(this.presentationChrSpawn);
			this.presentationChr.transform.localScale = new Vector3(1f, 1f, 1f);
			// Rotation is set in world space after parenting, so the 180° turn around Y ignores
			// the spawn point's own rotation.
			this.presentationChr.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
			this.presentationChr.transform.localPosition = new Vector3(0f, 0f, 0f);
			this.presentationChr.name = "PresentationCharacter";
			// On the first garage visit while is1Play is set, the three clothing slots are set to
			// -1. The static flag stops this from repeating for as long as the static field keeps
			// its value.
			if (System_Settings.is1Play && !GarageController.wasFirstTimeSetup)
			{
				System_SimplyData.SetInt("cloth_shirt", -1);
				System_SimplyData.SetInt("cloth_shoes", -1);
				System_SimplyData.SetInt("cloth_legs", -1);
				GarageController.wasFirstTimeSetup = true;
			}
			CharacterClothes component = this.presentationChr.GetComponent<CharacterClothes>();
			component.setLegs(System_SimplyData.GetInt("cloth_legs"));
			component.setShirt(System_SimplyData.GetInt("cloth_shirt"));
			component.setShoes(System_SimplyData.GetInt("cloth_shoes"));
			component.setLegsColor(System_Main.ClothColorIdToColor(System_SimplyData.GetInt("cloth_legs_colorId")));
			component.setShirtColor(System_Main.ClothColorIdToColor(System_SimplyData.GetInt("cloth_shirt_colorId")));
			component.setShoesColor(System_Main.ClothColorIdToColor(System_SimplyData.GetInt("cloth_shoes_colorId")));
		}
	}
}
