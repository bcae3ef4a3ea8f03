using UnityEngine;

/// <summary>
/// defines character wanting to move forward,sided, etc.
/// </summary>
public class CharacterInput : MonoBehaviour
{

    // variables are reset at start of each frame
    public float forwardMove, sideMove;
    public bool bAimScope, bAttack, bAim;
    public float yaw, pitch;
    public bool bSprint;
  
    public float camYaw;


    /// <summary>
    /// Converts a world direction into forward and side input relative to the current yaw; both are
    /// negated, so direction along the yaw gives forwardMove -1.
    /// </summary>
    internal void setupMovingTowards(Vector3 dir)
    {
        
        {
            float wantedDelta = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
            float angleDelta = wantedDelta - yaw;

            forwardMove = -Mathf.Cos(angleDelta * Mathf.Deg2Rad);
            sideMove = -Mathf.Sin(angleDelta * Mathf.Deg2Rad);

         
        }
    }
}
