/*
 * Loads the water scene additively and keeps this instance in singleton, so the static
 * SetWaterLevel can reach the Water_Manager that registers itself into waterManager; unloading
 * removes the scene and clears singleton.
 */
using UnityEngine;

public class System_Water : ISystem {

	public static SystemGroup __group = SystemGroup.Game;

	public static System_Water singleton;
	override public void Load() {

		base.Load();

		// Set before the scene loads because Water_Manager.Awake dereferences singleton to
		// register itself.
		singleton = this;

        UnityEngine.SceneManagement.SceneManager.LoadScene("Additive_Water", UnityEngine.SceneManagement.LoadSceneMode.Additive);

	}

	/// <summary>
	/// Does nothing until the system is loaded and its manager has registered; a level passed
	/// before then is not stored.
	/// </summary>
	public static void SetWaterLevel(float lvl)
	{
		if (singleton != null)
			if (singleton.waterManager != null)
				singleton.waterManager.waterLevel = lvl;
	}

	override public void Unload() {
		
		base.Unload();

		UnityEngine.SceneManagement.SceneManager.UnloadScene("Additive_Water");

		singleton = null;
	}

	public Water_Manager waterManager;
}
