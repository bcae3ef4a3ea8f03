using UnityEngine;

public class RemoveOnAwake : MonoBehaviour {

	// Use this for initialization
	void Awake ()
    {
        // Destroy takes effect at the end of the frame, so the object is also deactivated now.
        Destroy(gameObject);
        gameObject.active = false;
	}
}
