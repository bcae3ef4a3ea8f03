using UnityEngine;

public class AutoHideMultiFeature : MonoBehaviour
{
    public bool bSingleplayerOnly = true;

    // Start is called before the first frame update
    void Start()
    {
        // Shown only in single-player with the flag set; clearing the flag always hides the
        // object.
        if (System_Main.IsSinglePlayer() && bSingleplayerOnly)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
