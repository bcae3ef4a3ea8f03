/*
 * Holds the tunable vehicle parameters that a VehiclePhysics component on the same object reads
 * when asked to refresh. On Awake, an optional external source is initialised and then imported,
 * overwriting these fields. Inspector edits, here or in that source, call UpdatePhysics to push
 * the new values to VehiclePhysics.
 */
using UnityEngine;

public class Handling : MonoBehaviour
{
    /// <summary>
    /// Optional; when it is null, the inspector values below are used as they stand.
    /// </summary>
    public IExternalHandling ExternalHandling;
    
    [HideInInspector]
    public HandlingFlag handlingFlags;
    
    // Handling properties
	public float mass = 1400f;

	public Vector3 centreOfMass = new Vector3(0.0f, -0.1f, 0.0f);
	public float downForce = 100.0f;

	public float steeringLock = 32;
	public float drag = 1f;
	
	public float driveForce = 1.0f;
	public float driveBias = 0.5f;

	public Vector3 inertiaTensorScale = new Vector3(1.0f, 1.0f, 1.0f);

	public float driveInertia = 1.0f;
	public float maxVelocity = 200.0f;
	public int gears = 5;
	
	public float gearSwitchPoint = 0.66f;
    public float brakeForce = 1.0f;
    public float brakeBias = 0.65f;

	public float wheelHeightScale = 1.0f;
	public float wheelWidthScale = 1.0f;
	public float suspensionTargetPosition = 0.5f;
	public float suspensionDistance = 0.1f;
	
	public float suspensionSpring = 35000.0f;
	public float suspensionDamper = 4500.0f;

	public float suspensionBias = 0.50f;
	public float wheelDistance = 0.5f;
	public float wheelMass = 100f;
	
	public float tractionMultiplier = 1.0f;
	public float tractionLoss = 1.0f;
	public float tractionBias = 0.5f;

	void Awake()
	{
	    if(ExternalHandling != null)
	    {
	        // Init runs first so that the source has loaded its preset and stored its target
	        // before ImportTo copies the values in.
	        ExternalHandling.Init(this);
	        
	        // Make sure to import last handling settings
	        ExternalHandling.ImportTo(this);
	    }
	}
	
	public void UpdatePhysics()
	{
	    // Does nothing when no VehiclePhysics is attached, so OnValidate has no effect on objects
	    // without one.
	    var phys = this.GetComponent<VehiclePhysics>();
	    if(phys != null)
	    {
	        phys.UpdateValues();
	    }
	}
	
	public void OnValidate()
	{
	    UpdatePhysics();
	}
}
