/*
 * A Game-group system whose Load registers the singleton and additively loads the
 * "Additive_Garage" scene; Unload unloads that scene and clears the singleton.
 */
using QUAVABEX;
using UnityEngine.SceneManagement;

public class System_Garage : ISystem
{
	public static SystemGroup __group = SystemGroup.Game;

	public static System_Garage singleton;

	public override void Load()
	{
		base.Load();
		System_Garage.singleton = this;
		SceneManager.LoadScene("Additive_Garage", LoadSceneMode.Additive);
	}

	public override void Unload()
	{
		base.Unload();
		SceneManager.UnloadScene("Additive_Garage");
		System_Garage.singleton = null;
	}
}
