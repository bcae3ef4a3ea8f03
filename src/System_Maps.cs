/*
 * Keeps at most one map scene loaded additively, named Additive_ plus the map name, and tracks it
 * in loadedMap.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class System_Maps : ISystem
{
	public static SystemGroup __group = SystemGroup.Game;
	public static System_Maps singleton;

	/// <summary>
	/// Empty means no map is loaded.
	/// </summary>
	string loadedMap = string.Empty;

	public override void Load()
	{
		base.Load ();

		singleton = this;
	}

	/// <summary>
	/// Unloading first clears loadedMap so LoadMap accepts the new name; a map M becomes scene
	/// Additive_M.
	/// </summary>
	public void ChangeMap(string mapName)
	{

		UnloadMap();

		LoadMap(mapName);

	}



	//load map as stream
	void LoadMap(string mapName)
	{

		// A second load while a map is present is ignored rather than stacking scenes.
		if(loadedMap != string.Empty)
		{
			return;
		}

		loadedMap = mapName;
		
		SceneManager.LoadScene("Additive_" + mapName, LoadSceneMode.Additive);
		
	}
	
	void UnloadMap()
	{
		if(loadedMap == string.Empty)
		{
			return;
		}
		
		SceneManager.UnloadScene("Additive_" + loadedMap);
		loadedMap = string.Empty;

	}
	
	public override void Unload()
	{
		base.Unload();
		
		
		
		UnloadMap();
		
		singleton = null;

		
		
	}
}
