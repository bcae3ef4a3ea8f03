/*
 * Free-flying camera used once the player becomes a spectator. Start adds a CharacterController
 * and takes yaw and pitch from the current rotation. Update turns the camera with look input and
 * moves it through the controller at 10 units per second. The static Singleton tells other code
 * whether spectating is active; a disabled camera counts as inactive.
 */
using UnityEngine;

public class SpectatorCamera : MonoBehaviour 
{
	public static SpectatorCamera Singleton;

	float camYaw;
	float camPitch;

	public CharacterInput inp;

	CharacterController cc;

	// Use this for initialization
	void Start () 
	{
		cc = gameObject.AddComponent<CharacterController>();

		camYaw = transform.eulerAngles.y;
		camPitch = transform.eulerAngles.x;
		Singleton = this;
	}

	void OnDestroy()
	{
		Singleton = null;
	}

	public static bool isSpectatorModeActive()
	{
		if (Singleton == null)
			return false;

		if (Singleton.enabled == false)
			return false;

		return true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// While a GUI blocks input, the camera neither turns nor moves.
		if (System_InputController.singleton != null && System_InputController.singleton.isAnyGUIBlockingInput())
			return;

		float x = System_InputController.actionMoveX.value;
		float y = System_InputController.actionMoveY.value;

		camYaw += System_InputController.lookX.value;
		camPitch += -System_InputController.lookY.value;

		transform.eulerAngles = new Vector3(camPitch, camYaw, 0);

		Vector3 velocity = transform.forward * y + transform.right * x;
		// Normalizing keeps diagonal movement at the same speed; zero input stays zero, so the
		// camera holds still.
		velocity.Normalize();

		float speed = 10;
		float distance = Time.deltaTime * speed;

		velocity *= distance;

		cc.Move(velocity);

	}
}
