using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Player settings, saved in PlayerPrefs under their names; every change is told to the
/// IListener_Settings handlers with the setting's name. The window comes from its additive scene.
/// </summary>
public class System_Settings : ISystem
{
	public static SystemGroup __group = SystemGroup.Game;

	public static System_Settings singleton;

	public static EventHandlers<IListener_Settings> eventHandlers = new EventHandlers<IListener_Settings>();

	/// <summary>
	/// True while the game runs for the first time on this device.
	/// </summary>
	public static bool is1Play;

	public UI_Settings ui_settings;

	public void Trigger_OnSettingsChanged(string name)
	{
		for (int i = 0; i < eventHandlers.Count; i++)
		{
			eventHandlers[i].OnSettingsChanged(name);
		}
	}

	/// <summary>
	/// 0 screen halves, 1 left pad, 2 left arrows, 3 both pads.
	/// </summary>
	public int GetControllingMode()
	{
		return PlayerPrefs.GetInt("controll_mode", 1);
	}

	public float GetSenivity()
	{
		return PlayerPrefs.GetFloat("sensivity", 1f);
	}

	/// <summary>
	/// 1 on, 0 off.
	/// </summary>
	public int GetAimAssist()
	{
		return PlayerPrefs.GetInt("aim_assist", 1);
	}

	public float GetCanvasScalerScreenScale()
	{
		return PlayerPrefs.GetFloat("gui_scale", 1f);
	}

	/// <summary>
	/// 0 pro water, 1 simple water.
	/// </summary>
	public int GetWaterQuality()
	{
		return PlayerPrefs.GetInt("water_quality", 1);
	}

	public float GetDrawDistance()
	{
		return PlayerPrefs.GetFloat("draw_dist", 1000f);
	}

	public void SetInt(string name, int value)
	{
		PlayerPrefs.SetInt(name, value);
		Trigger_OnSettingsChanged(name);
	}

	public void SetFloat(string name, float value)
	{
		PlayerPrefs.SetFloat(name, value);
		Trigger_OnSettingsChanged(name);
	}

	public void ShowSettingsWindow()
	{
		if (ui_settings != null)
			ui_settings.Show();
	}

	public override void Load()
	{
		base.Load();

		singleton = this;

		is1Play = PlayerPrefs.GetInt("is1Play", 1) == 1;
		PlayerPrefs.SetInt("is1Play", 0);

		SceneManager.LoadScene("Additive_Settings", LoadSceneMode.Additive);
	}

	public override void Unload()
	{
		base.Unload();
		SceneManager.UnloadScene("Additive_Settings");
		singleton = null;
	}
}
