/*
 * Gives other code one place to drive the HUD. Load registers the singleton and additively loads
 * the HUD scene. The notification components register themselves into the fields here from their
 * Awake. The Trigger methods fan out to registered IListener_HUD handlers, and the remaining
 * methods forward to the UI components.
 */
using QUAVABEX;
using UnityEngine;
using UnityEngine.SceneManagement;

public class System_HUD : ISystem
{
	public static SystemGroup __group = SystemGroup.Game;

	public static System_HUD singleton;

	/// <summary>
	/// Durations are in seconds, because UI_FastNotif counts them down with Time.deltaTime.
	/// </summary>
	public static float DefaultFastNotifDuration = 6f;

	public UI_HUD uiHud;

	public UI_FastNotifcations ui_fastNotifications;

	public UI_FastKillNotifications ui_fastKillNotifications;

	public EventHandlers<IListener_HUD> eventHandlers = new EventHandlers<IListener_HUD>();

	/// <summary>
	/// Handlers are called in list order with the same arguments.
	/// </summary>
	public void Trigger_OnShoot(int totalAmmo, int totalClip)
	{
		for (int i = 0; i < this.eventHandlers.Count; i++)
		{
			this.eventHandlers[i].OnShoot(totalAmmo, totalClip);
		}
	}

	public void Trigger_OnDied(int hp)
	{
		for (int i = 0; i < this.eventHandlers.Count; i++)
		{
			this.eventHandlers[i].OnDied(hp);
		}
	}

	public void TriggerFastNotifcation(string leftTxt, string rightTxt, float duration)
	{
		if (this.ui_fastNotifications != null)
		{
			this.ui_fastNotifications.TriggerFastNotification(leftTxt, rightTxt, duration);
		}
	}

	public void TriggerKillNotifcation(string killerName, string killedName, string weaponName)
	{
		if (this.ui_fastKillNotifications != null)
		{
			// A kill is shown as one combined uppercase line with empty right text for 8 seconds.
			this.ui_fastKillNotifications.TriggerFastNotification(killerName + " killed " + killedName + " with " + weaponName, string.Empty, 8f);
		}
	}

	public void ToggleCrosshair(bool state)
	{
		if (this.uiHud != null)
		{
			this.uiHud.ToggleCrosshair(state);
		}
	}

	public void SetUse(bool state, Sprite ico)
	{
		if (this.uiHud != null)
		{
			this.uiHud.SetUse(state, ico);
		}
	}

	public void UpdateHpBar(float newFrac)
	{
		// These two call uiHud with no null check, so they need the HUD scene's UI to be
		// registered before they are called.
		this.uiHud.UpdateHpBar(newFrac);
	}

	public void UpdateStaminaBar(float newFrac)
	{
		this.uiHud.UpdateStaminaBar(newFrac);
	}

	public override void Load()
	{
		base.Load();
		System_HUD.singleton = this;
		SceneManager.LoadScene("Additive_HUD", LoadSceneMode.Additive);
	}

	public override void Unload()
	{
		base.Unload();
		// The scene is removed asynchronously, but the singleton is cleared at once, so the
		// notification fields go out of reach immediately.
		SceneManager.UnloadSceneAsync("Additive_HUD");
		System_HUD.singleton = null;
	}
}
