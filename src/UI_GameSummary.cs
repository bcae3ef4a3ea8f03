/*
 * Runs the end-of-round window. Awake registers it with System_GameSummary.singleton and hides it,
 * and Show opens it once, requesting an ad and closing other GUIs. Each received summary array
 * rebuilds the player list under a header row. StartRoundEndTimer starts one countdown, and Update
 * shows the whole seconds left while the window is visible. When the countdown fires, OnFastTimer
 * leaves the game and reloads the "Play" scene.
 */
using System;
using System.Collections.Generic;
using QUAVABEX;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_GameSummary : MonoBehaviour, IFastTimerListener
{
	public GameObject window;
	public Transform playerListContent;
	public GameObject prefab_playerListItem;
	public Text txt_nextRound;
	public FastTimer roundEndTimer;
	private List<UI_GameSummaryListItem> playerListItems = new List<UI_GameSummaryListItem>();

	public bool isVisible
	{
		get
		{
			return this.window.active;
		}
	}

	public void OnFastTimer(int id)
	{
		NetGame.onGoToMenu();
		Scene_MainMenu.startingMessage = string.Empty;
		System_LoadScreen.singleton.ShowLoadScreen();
		SceneManager.LoadScene("Play");
		this.roundEndTimer = null;
	}

	public void StartRoundEndTimer(float timeoutSecs)
	{
		if (this.roundEndTimer == null)
		{
			// Only one countdown runs, so calls while one is pending are ignored; the id passed is
			// 0, and OnFastTimer doesn't check it.
			this.roundEndTimer = Module_FastTimer.Singleton.CreateTimer(this, 0, false, timeoutSecs);
		}
	}

	public void OnGameSummaryPlayerListReceived(PlayerSummary[] list)
	{
		// Rows are removed from the end so the remaining indexes don't shift, and each row's
		// object is destroyed.
		for (int i = this.playerListItems.Count - 1; i >= 0; i--)
		{
			UI_GameSummaryListItem uI_GameSummaryListItem = this.playerListItems[i];
			this.playerListItems.Remove(uI_GameSummaryListItem);
			UnityEngine.Object.Destroy(uI_GameSummaryListItem.gameObject);
			uI_GameSummaryListItem = null;
		}
		this.playerListItems.Clear();
		// The header is an ordinary row filled with label texts, and it always comes before the
		// players in array order.
		this.AddPlayerListItem("NICKNAME", "KILLS", "RANK");
		for (int i = 0; i < list.Length; i++)
		{
			this.AddPlayerListItem(list[i].nickname.ToString(), list[i].kills.ToString(), list[i].rank.ToString());
		}
	}

	private void Update()
	{
		if (this.roundEndTimer != null && this.isVisible)
		{
			// The cast truncates, so 4.7 seconds left shows as 4.
			this.txt_nextRound.text = "NEXT ROUND STARTS IN " + (int)this.roundEndTimer.left;
		}
	}

	public void AddPlayerListItem(string nickname, string kills, string rank)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(this.prefab_playerListItem) as GameObject;
		// Setting parent keeps the world transform, so the scale is reset to 1 afterwards.
		gameObject.transform.parent = this.playerListContent;
		gameObject.transform.localScale = Vector3.one;
		gameObject.active = true;
		UI_GameSummaryListItem component = gameObject.GetComponent<UI_GameSummaryListItem>();
		component.kills.text = kills;
		component.rank.text = rank;
		component.nickname.text = nickname;
		// The header is recognized only by its nickname text, and that text decides the fixed
		// background tint.
		if (nickname == "NICKNAME")
		{
			gameObject.GetComponent<RawImage>().color = new Color(1f, 0.18431373f, 0f);
		}
		this.playerListItems.Add(component);
	}

	/// <summary>
	/// "menu" loads MainMenu and "restart" reloads Play, each after NetGame.onGoToMenu and the load
	/// screen; other names do nothing.
	/// </summary>
	public void DoAction(string name)
	{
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

	private void Awake()
	{
		System_GameSummary.singleton.ui_gameSummary = this;
		this.Hide();
	}

	public void Hide()
	{
		this.window.SetActive(false);
	}

	public void Show()
	{
		// The early return means the ad request and the GUI closing happen only when the window
		// actually opens.
		if (this.isVisible)
		{
			return;
		}
		System_Main.ShowAd("video", null, true);
		Scene_Play.CloseAllImportantGUIs();
		this.window.SetActive(true);
	}
}
