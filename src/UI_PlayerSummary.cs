/*
 * Shows the local player's result window with kills and rank. Awake registers it with
 * System_GameSummary.singleton and hides it. Show fills the texts and opens it, and DoAction
 * handles its buttons by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_PlayerSummary : MonoBehaviour
{
	public GameObject window;
	public Text txt_kills;
	public Text txt_rank;
	public Text txt_title;
	public Text txt_subtitle;

	public bool isVisible
	{
		get
		{
			return this.window.active;
		}
	}

	private void Awake()
	{
		System_GameSummary.singleton.ui_playerSummary = this;
		this.Hide();
	}

	/// <summary>
	/// There is no visibility check, so each call rewrites the texts and requests an ad again.
	/// </summary>
	public void Show(int rank, int maxRank, int kills, string title, string subtitle)
	{
		this.txt_kills.text = kills.ToString();
		// Rank is shown as a fraction, so rank 3 of 20 gives "3/20".
		this.txt_rank.text = rank.ToString() + "/" + maxRank.ToString();
		this.txt_title.text = title;
		this.txt_subtitle.text = subtitle;
		this.window.SetActive(true);
		System_Main.ShowAd("video", null, true);
	}

	public void DoAction(string name)
	{
		// "spectacor" requests an ad, puts PlayerCharacter.Singleton into spectator mode and hides
		// only this window. Unknown names fall through and do nothing.
		if (name == "spectacor")
		{
			System_Main.ShowAd("video", null, true);
			PlayerCharacter.Singleton.startSpectator();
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
		if (name == "restart")
		{
			NetGame.onGoToMenu();
			Scene_MainMenu.startingMessage = string.Empty;
			System_LoadScreen.singleton.ShowLoadScreen();
			SceneManager.LoadScene("Play");
			return;
		}
	}

	public void Hide()
	{
		this.window.SetActive(false);
	}
}
