using UnityEngine;

public class FixedMuzzlePosition : MonoBehaviour
{
    // vars to use in case this muzzleInstance is used...
    public Vector3 savedPosition;
    public Quaternion savedRotation;
    public Vector3 savedRight;

	void Start () {
	
	}
	
	void Update () {

        // Draws the saved muzzle direction for debugging; each line lasts 0.1 s.
        Debug.DrawLine(savedPosition, savedPosition + 1000.0f * savedRight, Color.red, 0.1f);
	}
}
