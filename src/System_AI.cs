/*
 * A Game-group system that loads the Additive_AI scene additively on Load and unloads it on
 * Unload. It exposes itself, and the AIManager that registers during Awake, through static fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//dependency: Additive
public class System_AI : ISystem
{
	static public System_AI singleton;
	static public AIManager aiMgr = null;
	
	public static SystemGroup __group = SystemGroup.Game;
	public override void Load(){
		base.Load();
		singleton = this;
		SceneManager.LoadScene ("Additive_AI", LoadSceneMode.Additive);
	}

	public override void Unload(){
		base.Unload();
		
		SceneManager.UnloadScene ("Additive_AI");
		
		singleton = null;
	}

}
