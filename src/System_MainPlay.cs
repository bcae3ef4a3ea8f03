/*
 * Game system that adds the play scene additively on Load and removes it on Unload, exposing
 * itself as singleton in between.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class System_MainPlay : ISystem
{
	public static SystemGroup __group = SystemGroup.Game;



	public static System_MainPlay singleton;

	public override void Load()
	{
		base.Load ();

		singleton = this;
		
		SceneManager.LoadScene("Additive_MainPlay", LoadSceneMode.Additive);


	}
	
	public override void Unload()
	{
		base.Unload();

		singleton = null;

		// The unload is asynchronous, so the scene can still exist for a while after Unload
		// returns.
		SceneManager.UnloadSceneAsync("Additive_MainPlay");

	}
}
