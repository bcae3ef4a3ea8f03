using UnityEngine;

/// <summary>
/// Start of the "MainMenu" scene: Core on this object, then the engine systems and the menu's.
/// </summary>
public class Scene_MainMenu : MonoBehaviour
{
	/// <summary>
	/// Shown by UI_MainMenu through System_UINotification when the menu starts, then cleared.
	/// </summary>
	public static string startingMessage = string.Empty;

	void Awake()
	{
		Core.Start(gameObject);
		Core.LoadAllSystemsByGroup(SystemGroup.Engine);
		Core.LoadSystem(typeof(System_LoadScreen));
		Core.LoadSystem(typeof(System_Settings));
		Core.LoadSystem(typeof(System_UINotification));
		Core.LoadSystem(typeof(System_VirtualDebugConsole));
		Core.LoadSystem(typeof(System_Multiplayer));
		Core.LoadSystem(typeof(System_MainMenu));
		Core.LoadSystem(typeof(System_Garage));
	}
}
