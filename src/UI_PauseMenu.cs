using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Pause window: resume closes it, menu leaves the match for the main menu.
/// </summary>
public class UI_PauseMenu : MonoBehaviour
{
	public GameObject window;

	public bool isVisible
	{
		get
		{
			return this.window.active;
		}
	}

	private void Awake()
	{
		System_PauseMenu.singleton.ui_pauseMenu = this;
		this.Hide();
	}

	public void Show()
	{
		this.window.SetActive(true);
	}

	public void Hide()
	{
		this.window.SetActive(false);
	}

	public void DoAction(string name)
	{
		if (name == "resume")
		{
			this.Hide();
			return;
		}
		if (name == "menu")
		{
			NetGame.onGoToMenu();
			Scene_MainMenu.startingMessage = string.Empty;
			System_LoadScreen.singleton.ShowLoadScreen();
			SceneManager.LoadScene("MainMenu");
			return;
		}
	}
}
