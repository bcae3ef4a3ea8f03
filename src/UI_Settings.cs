/*
 * Shows the saved settings in the window's controls and stores each control change under the same
 * key the matching System_Settings getter reads, so the value comes back on the next Show; with a
 * mismatched key the getter's default would come back instead.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings window: each control writes its setting through System_Settings; Show sets the
/// controls from the saved values.
/// </summary>
public class UI_Settings : MonoBehaviour
{
	public GameObject window;
	public Dropdown dd_controllMode;
	public Slider sl_sensivity;
	public Dropdown dd_aimAssist;
	public Slider sl_guiScale;
	public Dropdown dd_waterQuality;
	public Slider sl_drawDist;

	public bool isVisible
	{
		get
		{
			return this.window.active;
		}
	}

	private void Awake()
	{
		System_Settings.singleton.ui_settings = this;
		this.Hide();
	}

	public void Show()
	{
		System_Settings settings = System_Settings.singleton;
		// Dropdowns take the saved int as an option index and sliders the float as it is; the
		// window opens only after all six are set.
		this.dd_controllMode.value = settings.GetControllingMode();
		this.sl_sensivity.value = settings.GetSenivity();
		this.dd_aimAssist.value = settings.GetAimAssist();
		this.sl_guiScale.value = settings.GetCanvasScalerScreenScale();
		this.dd_waterQuality.value = settings.GetWaterQuality();
		this.sl_drawDist.value = settings.GetDrawDistance();
		this.window.SetActive(true);
	}

	public void Hide()
	{
		this.window.SetActive(false);
	}

	public void OnControllModeChanged(int value)
	{
		// Goes through SetInt rather than PlayerPrefs so the IListener_Settings handlers hear of
		// the change by the key's name.
		System_Settings.singleton.SetInt("controll_mode", value);
	}

	public void OnSensivityChanged(float value)
	{
		System_Settings.singleton.SetFloat("sensivity", value);
	}

	public void OnAimAssistChanged(int value)
	{
		System_Settings.singleton.SetInt("aim_assist", value);
	}

	public void OnGuiScaleChanged(float value)
	{
		System_Settings.singleton.SetFloat("gui_scale", value);
	}

	public void OnWaterQualityChanged(int value)
	{
		System_Settings.singleton.SetInt("water_quality", value);
	}

	public void OnDrawDistChanged(float value)
	{
		System_Settings.singleton.SetFloat("draw_dist", value);
	}
}
