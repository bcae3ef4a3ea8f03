/*
 * Loading the system opens an additive scene. That scene's UI_LoadScreen registers itself with the
 * singleton in Awake and starts hidden. Show and Hide toggle it, so they need that Awake to have
 * run first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UI_LoadScreen : MonoBehaviour
{
	void Awake()
	{
		System_LoadScreen.singleton.loadScreen = this;

		gameObject.SetActive(false);
	}
}

public class System_LoadScreen : ISystem
{
	public static System_LoadScreen singleton;
	public UI_LoadScreen loadScreen;

	public static SystemGroup __group = SystemGroup.Game;

	public override void Load()
	{
		base.Load();

		System_LoadScreen.singleton = this;
		SceneManager.LoadScene("Additive_LoadScreen", LoadSceneMode.Additive);
	}

	public void ShowLoadScreen()
	{
		singleton.loadScreen.gameObject.SetActive(true);
	}

	public void HideLoadScreen()
	{
		singleton.loadScreen.gameObject.SetActive(false);
	}

	public override void Unload()
	{
		base.Unload();
		SceneManager.UnloadScene("Additive_LoadScreen");
		singleton = null;
	}
}
