using System.Collections;
using UnityEngine;

/// <summary>
/// Start of the "Play" scene: Core on this object, the engine systems and the match's, the map,
/// then the local player's spawn once the map is there.
/// </summary>
public class Scene_Play : MonoBehaviour
{
	public static string requestedMapName = "FirstIsland";
	public static int prefs_singleplayer_num_opponents;
	public static int prefs_singleplayer_gamemode_id;

	void Awake()
	{
		// The opponents chosen for single player; an online match starts with none.
		if (!System_Main.IsSinglePlayer())
		{
			prefs_singleplayer_num_opponents = 0;
		}
		Core.Start(gameObject);
		Core.LoadAllSystemsByGroup(SystemGroup.Engine);
		Core.LoadSystem(typeof(System_LoadScreen));
		Core.LoadSystem(typeof(System_Settings));
		Core.LoadSystem(typeof(System_UINotification));
		Core.LoadSystem(typeof(System_VirtualDebugConsole));
		Core.LoadSystem(typeof(System_PauseMenu));
		Core.LoadSystem(typeof(System_Items));
		Core.LoadSystem(typeof(System_Inventory));
		Core.LoadSystem(typeof(System_Characters));
		Core.LoadSystem(typeof(System_Crafting));
		Core.LoadSystem(typeof(System_InputController));
		Core.LoadSystem(typeof(System_Interaction));
		Core.LoadSystem(typeof(System_UIItems));
		Core.LoadSystem(typeof(System_HUD));
		Core.LoadSystem(typeof(System_GameSummary));
		Core.LoadSystem(typeof(System_AirDrop));
		Core.LoadSystem(typeof(System_AI));
		Core.LoadSystem(typeof(System_GameZone));
		Core.LoadSystem(typeof(System_Water));
		Core.LoadSystem(typeof(System_Maps));
		Core.LoadSystem(typeof(System_MainPlay));
		System_Maps.singleton.ChangeMap(requestedMapName);
	}

	void Start()
	{
		StartCoroutine(SpawnLocalPlayer());
	}

	/// <summary>
	/// The map's scene is built at the end of the frame that asked for it. The chute comes from
	/// Character.Start, which respawns every new character with one.
	/// </summary>
	IEnumerator SpawnLocalPlayer()
	{
		yield return null;
		CharactersManager.instance.spawnCharacter(0, RespawnZone.getRandomSpawnPoint_FarFromOthers(), true, false);
		System_LoadScreen.singleton.HideLoadScreen();
	}

	/// <summary>
	/// Closes the windows that block game input, before the round's scoreboard opens.
	/// </summary>
	public static void CloseAllImportantGUIs()
	{
		System_UIItems.singleton.HideInventory();
		System_UIItems.singleton.HideCrafting();
		System_UIItems.singleton.HideTrading();
		if (System_PauseMenu.singleton.ui_pauseMenu.isVisible)
		{
			System_PauseMenu.singleton.TogglePuaseMenu();
		}
		System_GameSummary.singleton.ui_playerSummary.Hide();
	}
}
