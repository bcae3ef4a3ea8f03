using UnityEngine;

/// <summary>
/// Pooled shell. Turning inactive when timeout drops below zero frees it for reuse by
/// MyShellPooler.
/// </summary>
public class MyShell : MonoBehaviour
{
    public Rigidbody rb;
    public float timeout;

    // Update is called once per frame
    void Update()
    {
        timeout -= Time.deltaTime;
        if (timeout < 0)
        {
            gameObject.active = false;
        }
    }
}
