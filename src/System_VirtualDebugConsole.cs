/*
 * Loads the debug console scene additively when the system loads and unloads it asynchronously
 * when the system unloads, each time after the base step.
 */
using UnityEngine;

public class System_VirtualDebugConsole : ISystem {

    public System_VirtualDebugConsole ui_pauseMenu;

	public static SystemGroup __group = SystemGroup.Game;

    override public void Load() {
       
        base.Load();

            UnityEngine.SceneManagement.SceneManager.LoadScene("Additive_VirtualDebugConsole", UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }

    override public void Unload() {
        
        base.Unload();

            UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("Additive_VirtualDebugConsole");

    }

}
