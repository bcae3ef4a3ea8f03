using UnityEngine;

public class VehicleBreakableJoint : MonoBehaviour {
    
    private Transform originalParent;
    
    /// <summary>
    /// The collider is disabled on start, and after one second it is enabled again and the joint
    /// gets a finite break force, so parts do not collide or snap off while the vehicle settles at
    /// spawn.
    /// </summary>
    void Start()
    {
        Invoke("EnableBreaking", 1f);
        Collider col = GetComponent<Collider>();
        col.enabled = false;
    }

    public void EnableBreaking()
    {
        HingeJoint joint = GetComponent<HingeJoint>();
        joint.breakForce = 1500f;
        GetComponent<Collider>().enabled = true;
    }
    
    void Update()
    {
    }

    /// <summary>
    /// Unparenting lets the broken part fall freely instead of following the vehicle transform.
    /// </summary>
    void OnJointBreak(float breakForce)
    {
        Core.DebugLog("OnJointBreak: Force " + breakForce + " on obj " + gameObject.name + "!");
        originalParent = transform.parent;
        transform.SetParent(null);
    }
}
