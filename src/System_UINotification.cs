using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows short messages to the player on the notification text of its additive scene.
/// </summary>
public class System_UINotification : ISystem
{
	public static SystemGroup __group = SystemGroup.Game;

	public static System_UINotification singleton;

	public UI_Notification ui_notification;

	public void Show(string text)
	{
		if (ui_notification != null)
			ui_notification.Show(text);
	}

	public override void Load()
	{
		base.Load();
		singleton = this;
		SceneManager.LoadScene("Additive_UINotification", LoadSceneMode.Additive);
	}

	public override void Unload()
	{
		base.Unload();
		SceneManager.UnloadScene("Additive_UINotification");
		singleton = null;
	}
}
