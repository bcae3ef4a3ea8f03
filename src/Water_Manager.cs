/*
 * Keeps one of two water objects active, chosen by the water quality setting and scaled to the
 * camera's far clip, and moves it each frame under the main camera at waterLevel height. Awake
 * registers with System_Water, so that system must already be loaded. While enabled, the component
 * listens for settings changes so it can re-pick and rescale the water.
 */
using UnityEngine;


public class Water_Manager : MonoBehaviour, IListener_Settings
{
	public GameObject water_simply;
	public GameObject water_pro;

	GameObject activeWater;

    /// <summary>
    /// The water surface's y in world units; System_Water.SetWaterLevel writes it.
    /// </summary>
    public float waterLevel = 8;

    void OnEnable()
    {
		System_Settings.eventHandlers.AddHandler(this);
    }
	
	void OnDisable()
	{
		System_Settings.eventHandlers.RemoveHandler(this);
	}

	public void OnSettingsChanged(string name)
	{

		// Only the draw distance and water quality settings affect the water; other names are
		// ignored.
		if (name == "draw_dist" || name == "water_quality") 
			UpdaterWater ();

	}

    void Awake()
    {
		System_Water.singleton.waterManager = this;
		UpdaterWater ();

    }

	void Update()
	{ 
		Vector3 posT;

		if(Camera.main!=null)
			posT = Camera.main.transform.position;
		else
			posT = Vector3.zero;

		// The water follows the camera horizontally while its height stays at waterLevel; with no
		// main camera it sits at the origin.
		posT.y = waterLevel;

		activeWater.transform.position = posT;
	}

	void UpdaterWater()
	{
		int qualWat = System_Settings.singleton.GetWaterQuality ();

		// The old water is hidden before the choice is made, so only the chosen object stays
		// active.
		if(activeWater!=null)
			activeWater.SetActive (false);

		// Quality 0 selects the pro water and 1 the simple one; any other value keeps the previous
		// choice, or takes the simple one when there is none.
		if (qualWat == 0)
			activeWater = water_pro;
		else if (qualWat == 1 || activeWater == null)
			activeWater = water_simply;

		activeWater.SetActive (true);

		float camdist = AutoCameraUpdater.getCameraFarClip ();

		// The scale is the far clip × 1.4 on every axis, so a far clip of 1000 gives 1400.
		activeWater.transform.localScale = Vector3.one*(camdist + camdist*0.4f);
	}
}
