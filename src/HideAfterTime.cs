/*
 * Deactivates its GameObject once timeToHide seconds have counted down. A value of zero or less
 * never starts the countdown.
 */
using UnityEngine;

public class HideAfterTime : MonoBehaviour
{
    public float timeToHide;

	void Start () {
	
	}
	
	void Update () {
        if (timeToHide > 0)
        {
            timeToHide -= Time.deltaTime;
            if (timeToHide <= 0)
            {
                gameObject.active = false;
            }
        }
	}
}
