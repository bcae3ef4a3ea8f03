using UnityEngine;

public class AutoHideMultiFeature : MonoBehaviour
{
    public bool bSingleplayerOnly = true;

    // Start is called before the first frame update
    void Start()
    {
        // Shown in single-player, and in every mode when the flag is cleared.
        if (System_Main.IsSinglePlayer() || !bSingleplayerOnly)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
