using UnityEngine;
using UnityEngine.UI;

public class DebugText : MonoBehaviour
{
    public static DebugText Singleton;

    public Text txt;

    void Start()
    {
        txt = GetComponent<Text>();
        // The singleton is set in Start, so it is null for anything reading it in an earlier
        // Awake.
        Singleton = this;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
