/*
 * Closes the credits dialog by deactivating its game object.
 */
using UnityEngine;

public class Dialog_Credits : MonoBehaviour {

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
