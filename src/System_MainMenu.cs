/*
 * Game system that owns the main menu. Load creates the listener list, publishes the singleton and
 * adds the menu scene additively, and Unload reverses that. UI_MainMenu registers itself through
 * the singleton in Awake, so the singleton must be set before the scene loads. Content switches
 * are passed on to listeners through Trigger_OnMainMenuContentChanged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class System_MainMenu : ISystem
{
	public static SystemGroup __group = SystemGroup.Game;

	public static System_MainMenu singleton;

	public UI_MainMenu ui_mainMenu;

	public EventHandlers<IListener_MainMenu> eventHandlers;


	/// <summary>
	/// Calls each registered listener in index order with the newly shown page.
	/// </summary>
	public void Trigger_OnMainMenuContentChanged(IContent newContent)
	{
		for (int i = 0; i < eventHandlers.Count; i++)
		{
			eventHandlers[i].OnMainMenuContentChanged(newContent);
		}
	}

	public override void Load()
	{
		base.Load ();

		eventHandlers = new EventHandlers<IListener_MainMenu>();

		singleton = this;

		SceneManager.LoadScene("Additive_MainMenu", LoadSceneMode.Additive);


	}
	
	public override void Unload()
	{
		base.Unload();

		SceneManager.UnloadScene("Additive_MainMenu");

		singleton = null;	

		eventHandlers = null;

	}
}
