/*
 * Builds the main menu scenes: the start objects, the menu UI with its tab contents and dialogs,
 * and the garage preview. All contents and dialogs start off, and tab buttons or DoAction calls
 * turn them on. Game.Find sees only active objects, so a dialog's controls can be driven only
 * after it is shown. AddClothes, shared with the match's character prefab, gives each cloth
 * variation its own inactive object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// The menu scene: its start object and the in-app purchases object.
		/// </summary>
		public static void MainMenu()
		{
			// Boot loads "MainMenu" first, so these two objects are the first ones the game
			// builds.
			Make.Add<Scene_MainMenu>("Scene_MainMenu");
			Make.Add<iaps>("iaps");
		}

		/// <summary>
		/// UI_MainMenu with its contents (Content_Home, Content_JoinGame, Content_Character), tab
		/// buttons "btn_home", "btn_joinGame", "btn_character", "btn_credits", and its dialogs.
		/// </summary>
		public static void Additive_MainMenu()
		{
			UI_MainMenu ui = Make.Add<UI_MainMenu>("UI_MainMenu");
			Transform root = ui.transform;
			ui.visibleName = Make.Text("txt_playername", root);
			ui.button_quit = Make.Button("btn_quit", root, "QUIT");
			ui.button_quit.onClick.AddListener(() => ui.DoAction("quit"));
			Button unlock = Make.Button("btn_unlockFullVer", root, "UNLOCK FULL VERSION");
			unlock.onClick.AddListener(ui.UnlockFullVer);
			ui.btn_unlockFullVer = unlock.transform;
			Make.Button("btn_playOffline", root, "PLAY OFFLINE").onClick.AddListener(() => ui.DoAction("play_offline"));
			Make.Button("btn_quickGame", root, "QUICK GAME").onClick.AddListener(() => ui.DoAction("quick_game"));
			Make.Button("btn_settings", root, "SETTINGS").onClick.AddListener(() => ui.DoAction("show_settings"));

			// Every content starts inactive; home is also the default content UI_MainMenu returns
			// to.
			Content_Home home = Make.Add<Content_Home>("Content_Home", root);
			home.gameObject.SetActive(false);
			ui.defaultContent = home;
			Make.Button("btn_home", root, "HOME").onClick.AddListener(() => ui.ChangeActiveContent(home));

			Content_JoinGame join = Make.Add<Content_JoinGame>("Content_JoinGame", root);
			join.gameObject.SetActive(false);
			join.prefab_ServerListItem = Make.Prefab("ServerItem");
			// The Button is added to the prefab root itself, so each server row made from it is
			// clickable and calls its own UI_ServerItem.OnClick.
			UI_ServerItem serverItem = join.prefab_ServerListItem.AddComponent<UI_ServerItem>();
			serverItem.title = Make.Text("ServerItemTitle", join.prefab_ServerListItem.transform);
			join.prefab_ServerListItem.AddComponent<Button>().onClick.AddListener(serverItem.OnClick);
			join.serverListContent = Make.Go("ServerList", join.transform);
			Make.Button("btn_refresh", join.transform, "REFRESH").onClick.AddListener(() => join.DoAction("refresh"));
			Make.Button("btn_setPlayername", join.transform, "CHANGE NAME").onClick.AddListener(() => join.DoAction("set_playername"));
			// The tab button is a root child named "btn_joinGame", as the join content's own
			// buttons are children of that content.
			Make.Button("btn_joinGame", root, "JOIN GAME").onClick.AddListener(() => ui.ChangeActiveContent(join));

			Content_Character character = Make.Add<Content_Character>("Content_Character", root);
			character.gameObject.SetActive(false);
			GameObject clothItem = Make.Prefab("ClothViewItem");
			ClothViewItem item = clothItem.AddComponent<ClothViewItem>();
			item.txt_title = Make.Text("ClothItemTitle", clothItem.transform);
			item.splitter = Make.Go("Splitter", clothItem.transform).transform;
			item.bg = Make.Add<RawImage>("Bg", clothItem.transform).transform;
			character.prefab_clothItem = clothItem;
			character.scrollbar_clothView = Make.Add<Scrollbar>("ClothScrollbar", character.transform);
			character.clothViewContentTransf = Make.Go("ClothList", character.transform).transform;
			character.txt_clothViewTitle = Make.Text("txt_clothViewTitle", character.transform);
			character.btn_back = Make.Button("btn_back", character.transform, "BACK").gameObject;
			character.btn_back.GetComponent<Button>().onClick.AddListener(() => character.DoAction("show_default"));
			character.btn_wear = Make.Button("btn_wear", character.transform, "PUT ON").gameObject;
			character.btn_wear.GetComponent<Button>().onClick.AddListener(() => character.DoAction("put_on"));
			Make.Button("btn_takeOff", character.transform, "TAKE OFF").onClick.AddListener(() => character.DoAction("take_off_cloth"));
			// The 4x4 palette, 160 px square, pivot at its top-left corner (x 100..260, y 140..300).
			GameObject picker = Make.Go("ClothColorPicker", character.transform);
			// The RawImage brings the RectTransform that the next two lines read, so it must be
			// added before them.
			picker.AddComponent<RawImage>();
			picker.GetComponent<RectTransform>().sizeDelta = new Vector2(160f, 160f);
			picker.GetComponent<RectTransform>().pivot = new Vector2(0f, 1f);
			picker.transform.position = new Vector3(100f, 300f, 0f);
			ClothColorPicker colorPicker = picker.AddComponent<ClothColorPicker>();
			colorPicker.content_characters = character;
			// A press on the palette reaches the picker through this wire, both for "pointer" and
			// for "touch", since UiRaycast picks objects with OnPointerDown.
			EventTriggerWire pickerWire = picker.AddComponent<EventTriggerWire>();
			pickerWire.down = colorPicker.OnTap;
			pickerWire.up = colorPicker.OnUntap;
			character.clothColorPicker = picker.transform;
			Make.Button("btn_character", root, "CHARACTER").onClick.AddListener(() => ui.ChangeActiveContent(character));

			Dialog_SetPlayername setName = Make.Add<Dialog_SetPlayername>("Dialog_SetPlayername", root);
			setName.playername = Make.Add<InputField>("InputField_playername", setName.transform);
			Make.Button("btn_saveName", setName.transform, "SAVE").onClick.AddListener(setName.Save);
			Make.Button("btn_cancelName", setName.transform, "CANCEL").onClick.AddListener(setName.Cancel);
			// As with the other dialogs, the buttons are wired before the object is turned off.
			setName.gameObject.SetActive(false);
			ui.dialog_setPlayername = setName.gameObject;

			Dialog_Credits credits = Make.Add<Dialog_Credits>("Dialog_Credits", root);
			Make.Text("txt_credits", credits.transform, "CREDITS");
			Make.Button("btn_closeCredits", credits.transform, "CLOSE").onClick.AddListener(credits.Close);
			credits.gameObject.SetActive(false);
			// The credits button opens the dialog directly with SetActive instead of going through
			// UI_MainMenu.
			Make.Button("btn_credits", root, "CREDITS").onClick.AddListener(() => credits.gameObject.SetActive(true));

			Dialog_PlayPrefs prefs = Make.Add<Dialog_PlayPrefs>("Dialog_PlayPrefs", root);
			prefs.sliderOpponents = Make.Add<Slider>("slider_opponents", prefs.transform);
			// Game's "set slider_opponents N" assigns Slider.value, and this listener passes the
			// change on to UpdateOpponents.
			prefs.sliderOpponents.onValueChanged.AddListener(prefs.UpdateOpponents);
			prefs.dropdownGamemode = Options("dropdown_gamemode", prefs.transform, "DeathMatch", "AllVsPlayer", "TeamDeathMatch");
			prefs.txt_opponents = Make.Text("txt_opponents", prefs.transform);
			Make.Button("btn_play", prefs.transform, "PLAY").onClick.AddListener(prefs.Play);
			Make.Button("btn_closePrefs", prefs.transform, "CLOSE").onClick.AddListener(prefs.Hide);
			prefs.gameObject.SetActive(false);
			ui.dialog_playerPrefs = prefs;

			// The connecting window and its text start hidden; LookingGame is left active.
			ui.screen_multiplayerConnectingWindow = Make.Go("ConnectingWindow", root);
			Make.Text("txt_connecting", ui.screen_multiplayerConnectingWindow.transform, "CONNECTING...");
			ui.screen_multiplayerConnectingWindow.SetActive(false);

			ui.lookingGame = Make.Go("LookingGame", root);
			ui.txt_lookingGameTxt = Make.Text("txt_lookingGame", ui.lookingGame.transform);
			Make.Button("btn_cancelLooking", ui.lookingGame.transform, "CANCEL").onClick.AddListener(() => ui.DoAction("cancel_looking_game"));
		}

		/// <summary>
		/// The garage: a CharactersManager for the preview character and the GarageController with
		/// the spot where it stands.
		/// </summary>
		public static void Additive_Garage()
		{
			// The garage makes its own CharactersManager with the same character prefab and
			// animator controller as the match.
			AddCharactersManager();
			GarageController garage = Make.Add<GarageController>("GarageController");
			garage.presentationChrSpawn = Make.Go("PresentationChrSpawn", garage.transform).transform;
		}

		/// <summary>
		/// The clothes of the character prefab: shirts, legs and shoes, each variation a child
		/// object with its renderer, off until worn.
		/// </summary>
		public static void AddClothes(GameObject character)
		{
			// Public because the match's CharacterPrefab also calls it.
			CharacterClothes clothes = character.AddComponent<CharacterClothes>();
			Transform parent = Make.Go("Clothes", character.transform).transform;
			AddClothVariation(clothes.shirts, parent, "T-Shirt", 0, true);
			AddClothVariation(clothes.shirts, parent, "Hoodie", 1, true);
			AddClothVariation(clothes.shirts, parent, "Leather Jacket", 2, false);
			AddClothVariation(clothes.legs, parent, "Jeans", 0, true);
			AddClothVariation(clothes.legs, parent, "Cargo Pants", 1, false);
			AddClothVariation(clothes.shoes, parent, "Sneakers", 0, true);
			AddClothVariation(clothes.shoes, parent, "Boots", 1, false);
		}

		/// <summary>
		/// varID counts up from 0 in each list, in the order of the calls, so it equals the
		/// variation's index in that list.
		/// </summary>
		static void AddClothVariation(System.Collections.Generic.List<CharacterClothVariation> list, Transform parent, string name, int varID, bool supportColors)
		{
			GameObject go = Make.Go(name, parent);
			// Each variation gets a new Material, so a color set on one cloth does not change the
			// others.
			go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
			CharacterClothVariation variation = go.AddComponent<CharacterClothVariation>();
			variation.varID = varID;
			variation.supportColors = supportColors;
			// The object is turned off after its components are added and before it joins the
			// list.
			go.SetActive(false);
			list.Add(variation);
		}
	}
}
