/*
 * Tracks objects the player can interact with and chooses which one to offer. Interactionables add
 * and remove themselves through RegisterInteraction and UnregisterInteraction. OnUpdate picks the
 * in-reach candidate lying closest to the camera's view direction and drives UI_Interaction to
 * show, update or hide its hint. TryDoInteraction, called from the Use action, triggers that
 * choice. Load sets the singleton before additively loading the Additive_Interaction scene, whose
 * UI_Interaction registers itself on that singleton.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class System_Interaction : ISystem, IActionInputListener
{

	public static SystemGroup __group = SystemGroup.Game;

	public static System_Interaction singleton;

	public UI_Interaction ui_interaction;

	public List<Interactionable> interactions = new List<Interactionable>();

	public Interactionable activeInteractable;

	private bool isSystemActive;

	private static float minInteractionDist = 3.0f;
	/// <summary>
	/// Reach is compared as a squared distance, which skips a square root: an object 2.5 m away
	/// gives 6.25, under 9, so it is in reach.
	/// </summary>
	private static float minInteractionDistSquare = minInteractionDist * minInteractionDist;

	public System_Interaction()
	{

	}

	public void RegisterInteraction(Interactionable target)
	{
		// Duplicates are ignored, so one Remove call fully unregisters a target.
		if (interactions.IndexOf(target) == -1)
		{
			interactions.Add(target);
		}
	}

	public void UnregisterInteraction(Interactionable target)
	{
		interactions.Remove(target);
	}

	public void OnInputAction(TypeActionInput actionInputType, string actionName, float value)
	{
	}

	public void TryDoInteraction()
	{
		if (activeInteractable != null)
		{
			activeInteractable.OnLocalPlayerInteraction();
		}
	}

	/// <summary>
	/// Turning the system off clears the current choice and hides the hint, which needs
	/// ui_interaction to be set already. Turning it on only lets OnUpdate run again.
	/// </summary>
	public void SetActive(bool state)
	{
		if (state)
		{
			isSystemActive = true;
		}
		else
		{
			activeInteractable = null;
			ui_interaction.HideInteractionHint();
			isSystemActive = false;
		}
	}

	public override void OnUpdate()
	{
		if (PlayerCharacter.Singleton == null)
			return;
		if (!isSystemActive)
			return;


		Interactionable tempInteractable = null;
		float tempDist = 100000;
		// Starts far above any real angle so the first in-reach candidate always passes. Later
		// candidates replace it only if their angle is no larger, so the choice is the one closest
		// to the camera's forward direction, not the nearest one.
		float tempAngle = 180.0f * 50;

		int num = interactions.Count;
		for (int i = 0; i < num; i++)
		{
			Interactionable element = interactions[i];
			if (element.GetTarget() == null || element.GetTarget().active == false)
				continue;

			if (element.GetState() == false)
				continue; 

			Vector3 oneInteractionPos = element.GetInteractionablePosition();
			Vector3 pwb = -Camera.main.transform.position + oneInteractionPos;
			// Reach is measured from the player's position, while the angle and line-of-sight
			// tests use the camera.
			Vector3 pd = -PlayerCharacter.Singleton.transform.position + oneInteractionPos;
			float FinalDistance = pd.sqrMagnitude;
			if (FinalDistance < minInteractionDistSquare)
			{
				float deltaAngle = Vector3.Angle(Camera.main.transform.forward, pwb);
				if (deltaAngle > 180)
					deltaAngle -= 360;
				if (deltaAngle < -180)
					deltaAngle += 360;
				deltaAngle = Mathf.Abs(deltaAngle);
				if (deltaAngle > 90) continue; // Not in front
				if (deltaAngle > tempAngle)
					continue;

				{
					Ray pRay = new Ray(Camera.main.transform.position, oneInteractionPos - Camera.main.transform.position);
					RaycastHit pHit;

					// Casts against layer mask 1, the Default layer only. A hit on anything other
					// than the target, or an object under the same root, blocks the target; no hit
					// at all counts as a clear view.
					Physics.Raycast(pRay, out pHit, pwb.magnitude, 1);

					if (pHit.collider != null)
					{
						if (pHit.collider.gameObject != element.GetTarget() && pHit.collider.transform.root != element.GetTarget().transform.root)
						{
							continue;
						}
			
					}
				}

				tempDist = FinalDistance;
				tempAngle = deltaAngle;
				tempInteractable = element;
			}
		}

		if (tempInteractable != null && tempDist < minInteractionDistSquare)
		{
			if (activeInteractable == tempInteractable)
			{
				ui_interaction.UpdateInteraction(activeInteractable);
			}
			else
			{
				activeInteractable = tempInteractable;
				ui_interaction.ShowInteractionHint(activeInteractable);
				ui_interaction.UpdateInteraction(activeInteractable);
			}
		}
		else
		{
			if (activeInteractable == null)
				return;

			activeInteractable = null;
			ui_interaction.HideInteractionHint();
		}
	}

	public override void Load()
	{
		base.Load();
		singleton = this;
		SceneManager.LoadScene("Additive_Interaction", LoadSceneMode.Additive);
		System_InputAction.singleton.RegisterAction("Use");
		System_InputAction.singleton.RegisterListener(this);
		SetActive(true);
	}

	public override void Unload()
	{
		base.Unload();
		SceneManager.UnloadSceneAsync("Additive_Interaction");
		singleton = null;
		if (System_InputAction.singleton != null)
		{
			System_InputAction.singleton.UnregisterListener(this);
		}
	}
}
