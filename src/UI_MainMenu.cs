/*
 * Drives the main menu. It switches which IContent page is visible, routes button actions to
 * settings, matchmaking, offline play and quitting, and reacts to multiplayer connection results
 * by loading the Play scene. It hooks itself into System_MainMenu in Awake, unhooks in OnDestroy,
 * and listens to System_Multiplayer only while enabled. A coroutine queries the store lookup
 * service and sets bIsReleased, which Content_Character reads to decide whether wearing clothes
 * needs an ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class UI_MainMenu : MonoBehaviour, IListener_Multiplayer {

	private IContent activeContent;

	public Button button_quit;

	public Text topBarText; 

	public GameObject screen_multiplayerConnectingWindow;

	public IContent defaultContent;

	public Text visibleName;

	/// <summary>
	/// Stays true unless the store lookup returns no results; when false, Content_Character commits
	/// clothes without an ad.
	/// </summary>
	public static bool bIsReleased = true;
	private static string gameIdAppstore = "APPSTORE_APP_ID";

	public GameObject dialog_setPlayername;

	public GameObject lookingGame;
	public Text txt_lookingGameTxt;

	public Dialog_PlayPrefs dialog_playerPrefs;

	public Transform btn_unlockFullVer;
	public void UnlockFullVer()
	{
		iaps.singleton.BuyProductID("com.pp.og.unlock_full_version");
	}


	void Update()
	{
		// Refreshed every frame, so a name saved elsewhere shows up without any notification.
		visibleName.text = PlayerPrefs.GetString("playername");

		if(PlayerPrefs.GetInt("full_ver") == 1)
		{
			if(btn_unlockFullVer.gameObject.active)
			{
				btn_unlockFullVer.gameObject.SetActive(false);
			}

		}
		else
		{
			if(!btn_unlockFullVer.gameObject.active)
			{
				btn_unlockFullVer.gameObject.SetActive(true);
			}
		}

		if(btn_unlockFullVer.gameObject.active)
		{
			btn_unlockFullVer.gameObject.SetActive(false);
		}
	}

	void Awake()
	{
		// Needs System_MainMenu loaded first, since its singleton is dereferenced directly.
		System_MainMenu.singleton.ui_mainMenu = this;

		button_quit.gameObject.active = false;

		ChangeActiveContent(defaultContent);

		SetLookingGameVisible(false);
	}

	/// <summary>
	/// Waits for the request and gives up quietly on an empty body or a missing or non-array
	/// results field. It clears bIsReleased when results is an empty array, and otherwise sets it
	/// when the first result has a version key equal to 1.0.
	/// </summary>
	public IEnumerator FETCH_INFO_ABOUT_APP_VER()
	{
		WWW www = new WWW("http://itunes.apple.com/lookup?id=" + gameIdAppstore);
		yield return www;
		

		if(www.bytes.Length == 0)
		{
			yield break;
		}
		
		if(!www.isDone)
		{
			yield break;			
		}
		
		
		JSONObject objBase = new JSONObject (www.text, -2, false, false);
		if (ReferenceEquals(objBase, null) || objBase.IsNull) {
			yield break;
		}

		JSONObject obj = objBase["results"];

		if (ReferenceEquals(obj, null) || obj.IsNull) {
			yield break;
		}
		
		
		if(!obj.IsArray)
		{
			yield break;
		}
		
		if(obj.list.Count == 0)
		{
			//check for app removing from app store
			bIsReleased = false;

			yield break;
		}

		obj = obj.list[0];
		
		if (ReferenceEquals(obj, null) || obj.IsNull) {
			yield break;
		}
		
		// keys and list are parallel, so keys[i] names the value in list[i].
		for(int i=0; i<obj.list.Count; i++)
		{
			string key = obj.keys[i];

			if(key == "version")
			{			
				if(obj.list[i].str == "1.0")
				{
					bIsReleased = true;					
				}
			}
		}

	}

	public void SetLookingGameText(string txt)
	{
		txt_lookingGameTxt.text = txt;
	}

	public void SetLookingGameVisible(bool state)
	{
		lookingGame.active = state;
	}


	// Use this for initialization
	void Start () {

		// The pending message is shown once and then cleared, so coming back to the menu does not
		// repeat it.
		if(Scene_MainMenu.startingMessage != string.Empty)
		{
			System_UINotification.singleton.Show(Scene_MainMenu.startingMessage);

			Scene_MainMenu.startingMessage = string.Empty;
		}

		iaps.singleton.InitializePurchasing();
	}

	void OnDisable()
	{
		if(System_Multiplayer.eventHandlers != null)
		{
			System_Multiplayer.eventHandlers.RemoveHandler(this);
		}
	}

	void OnEnable()
	{
		if(System_Multiplayer.eventHandlers != null)
		{
			System_Multiplayer.eventHandlers.AddHandler(this);
		}
	}

	void OnDestroy()
	{
		System_MainMenu.singleton.ui_mainMenu = null;
	}



	/// <summary>
	/// Hides the current page (OnHide, then deactivate) before showing the new one (activate, then
	/// OnShow) and notifying menu listeners. The Unity object test skips the hide when there is no
	/// page yet or it was destroyed. content must not be null.
	/// </summary>
	public void ChangeActiveContent(IContent content)
	{

		if(activeContent)
		if(activeContent.gameObject)
		{
			activeContent.OnHide();
			activeContent.gameObject.SetActive(false);
		}

		activeContent = content;
		activeContent.gameObject.SetActive(true);
		content.OnShow();

		System_MainMenu.singleton.Trigger_OnMainMenuContentChanged(this.activeContent);

	}

	/// <summary>
	/// Deactivating and reactivating also runs the page's OnDisable and OnEnable, so
	/// Content_JoinGame, for example, re-registers its multiplayer handler and requests a fresh
	/// list.
	/// </summary>
	public void RefreshActiveContent()
	{
		activeContent.OnHide();
		activeContent.gameObject.SetActive(false);

		activeContent.gameObject.SetActive(true);
		activeContent.OnShow();

	}

	public void ShowDialog(string name)
	{
		if(name == "set_playername")
		{
			dialog_setPlayername.active = true;
			return;
		}
	}

	public void DoAction(string action)
	{

		if(action == "show_settings")
		{
			System_Settings.singleton.ShowSettingsWindow();
			return;
		}

		if(action == "quit")
		{	
			System_Main.ShowAd("rewardedVideo", null, true);
			Core.QuitGame();
			return;
		}

		if(action == "quick_game")
		{
			System_Multiplayer.RequestQuickPlay();
			System_Main.ShowAd("video", null, true);
			
			return;
		}
		if(action == "cancel_looking_game")
		{
			System_Multiplayer.RequestLookingForGameStop();
		}

		if(action == "play_offline")
		{
			dialog_playerPrefs.Show();
			return;
		}


	}

	public void ShowMultiplayerConnectingWindow()
	{
		screen_multiplayerConnectingWindow.active = true;
	}

	#region IListener_Multiplayer implementation

	public void OnMultiplayerServerListFetched (ServerInfo[] servers)
	{
		
	}

	public void OnMultiplayerServerConnectionRequestResult (MultiplayerConnectionRequestResult result, ServerInfo server)
	{
		// The connecting window opened by UI_ServerItem closes on every result. Only success goes
		// on, passing the server's map to Scene_Play before replacing the current scenes with
		// Play.
		screen_multiplayerConnectingWindow.active = false;

		if(result == MultiplayerConnectionRequestResult.Success)
		{
			System_LoadScreen.singleton.ShowLoadScreen();

			Scene_Play.requestedMapName = server.map;
			SceneManager.LoadScene("Play");
			
			return;
		}
	}
	#endregion
}
