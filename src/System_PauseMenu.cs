using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The in-match pause window, from its additive scene; while it shows, game input is blocked.
/// </summary>
public class System_PauseMenu : ISystem
{
	public static SystemGroup __group = SystemGroup.Game;

	public static System_PauseMenu singleton;

	public UI_PauseMenu ui_pauseMenu;

	public void TogglePuaseMenu()
	{
		if (ui_pauseMenu.isVisible)
			ui_pauseMenu.Hide();
		else
			ui_pauseMenu.Show();
	}

	public override void Load()
	{
		base.Load();
		singleton = this;
		SceneManager.LoadScene("Additive_PauseMenu", LoadSceneMode.Additive);
	}

	public override void Unload()
	{
		base.Unload();
		SceneManager.UnloadScene("Additive_PauseMenu");
		singleton = null;
	}
}
