using UnityEngine;

/// <summary>
/// Keeps its camera's far clip plane at the draw distance setting.
/// </summary>
public class AutoCameraUpdater : MonoBehaviour
{
	Camera cam;

	/// <summary>
	/// The far clip plane the cameras use.
	/// </summary>
	public static float zFarReadOnly
	{
		get
		{
			return getCameraFarClip();
		}
	}

	public static float getCameraFarClip()
	{
		return System_Settings.singleton.GetDrawDistance();
	}

	void Awake()
	{
		cam = GetComponent<Camera>();
	}

	void Update()
	{
		cam.farClipPlane = getCameraFarClip();
	}
}
