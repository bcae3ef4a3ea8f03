/*
 * Shows a short text message that fades out over one second and then hides itself. Callers use the
 * static ShowText, which depends on Start having already set Singleton and the Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPickupText : MonoBehaviour
{
    Text txt;

    public static ItemPickupText Singleton;

    float timeLeft;
    float totalTime = 1f;

    // Use this for initialization
    void Start()
    {
        Singleton = this;
        txt = GetComponent<Text>();
        gameObject.active = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (timeLeft <= 0)
        {
            return;
        }

        timeLeft -= Time.deltaTime;

        if (timeLeft <= 0)
        {
            gameObject.active = false;
            return;
        }

        Color c = txt.color;
        // Alpha falls linearly with the time left. With totalTime 1 and 0.25 seconds left, the
        // alpha is 0.25.
        c.a = timeLeft / totalTime;
        txt.color = c;


    }

    public static void ShowText(string s)
    {
        Singleton.txt.text = s;
        Singleton.timeLeft = Singleton.totalTime;
        Singleton.txt.gameObject.active = true;
    }
}
