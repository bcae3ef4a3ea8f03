/*
 * Drives a wheeled vehicle through Unity WheelColliders. Start adds a Rigidbody and copies the
 * Handling values into it and into each wheel collider. Each physics step, FixedUpdate picks a
 * gear and drive power from speed and caps top speed, turns the vertical input into throttle or
 * brake according to travel direction, pushes the body down in proportion to speed, and then sets
 * each wheel's steer angle, motor torque and brake torque. Update copies each collider's pose onto
 * its visual wheel and prints gear, speed and the stored friction values. The control fields are
 * only read in this class.
 */
using UnityEngine;

public class VehiclePhysics : MonoBehaviour
{
	/// <summary>
	/// Static tuning values shared by every vehicle; SlipLimit is also overwritten whenever any
	/// instance sets slip_Limit.
	/// </summary>
	public static float 
	    SlipLimit = 0.05f,
	    ConstWheelDampingRate = 0.25f,
	    ConstApplyForceAtWheelOffset = 0.1f,
	    ConstMaxLowSpeed = 30,
	    ConstAccelerationDelta = 1;

    /// <summary>
    /// Setting this updates both this instance's slipLimit, which ProcessWheelTraction reads, and
    /// the static SlipLimit, which ProcessWheelFriction and ProcessWheelFixedStiffness read for all
    /// vehicles.
    /// </summary>
    public float slip_Limit {
	    get { 
		    return slipLimit; 
	    }
	    set {
		    slipLimit = value; 
		    SlipLimit = slipLimit; 
	    }
    }
    
    /// <summary>
    /// Slip threshold at which ProcessWheelTraction cuts grip; it starts at 0.03 while the static
    /// SlipLimit starts at 0.05, and the two match only after slip_Limit is set.
    /// </summary>
    float slipLimit = 0.03f;

    public float AutoSteerLerp = 1f;

    public Vehicle vehicle;

    public Rigidbody rb;
    public Handling handlingData;

    
    /// SIDE FORCE
    ///<summary>Карантирует что машину не занесет в бок, за счет отхода от поворота</summary>
	public float sideAngularVelDelta = 1500;

    /// ANGULAR DRAG
    /// <summary>Увеличение сопротивление к вращению</summary>
	public float angularDrag = 0.25f;

    /// TRACTION MULTi
    /// <summary>Коэффициент сцепления в долю от Traction</summary>
	public float traction_Multi = 0.5f;

    /// TRACTION LOSS
    /// <summary>Коэффицент потери сцепления, умножается на Traction, если при движении бок слипается</summary>
	public float traction_Loss = 0.7f;

    /// FrontWheelStiffenss Delta
    /// <summary>Передняя ось теряет сцепление в долю Stiffness</summary>
	public float frontWheelStiffDelta = 0.8f;

    /// FrontTraction Delta
    /// <summary>Передняя ось теряет сцепление в долю ForwardFriction</summary>
	public float frontTracDelta = 0.6f;

    // === CONTROLS ==========
    public float controlHorizontal = 0;
    public float controlVertical = 0;
    public float controlHandbrake = 0;

    /// <summary>
    /// Every other method dereferences rb, vehicle or handlingData, so this must run first; Start
    /// calls it with the Vehicle and Handling components on the same object.
    /// </summary>
    public void InitializePhysics(Vehicle veh, Handling handling)
    {
        vehicle = veh;

        rb = veh.gameObject.AddComponent<Rigidbody>();
        
        handlingData = handling;
        
        UpdateValues();
    }


    void Start()
    {
        InitializePhysics(GetComponent<Vehicle>(), GetComponent<Handling>());
    }

    /// <summary>
    /// Adds 0.9 degrees to the x Euler angle of the object's world rotation.
    /// </summary>
    void DoGearChangeEffect()
    {
        Vector3 a = transform.rotation.eulerAngles;
        a.x += 0.9f;
        transform.rotation = Quaternion.Euler(a);
    }


    /// <summary>
    /// Copies Handling into the Rigidbody and every wheel collider; run it again after the handling
    /// values change. Rigidbody drag is set to the handling drag minus 1.
    /// </summary>
    public void UpdateValues()
    {
        rb.drag = handlingData.drag-1f;
        rb.mass = handlingData.mass;
        rb.centerOfMass = handlingData.centreOfMass;



        foreach (var w in vehicle.wheels)
        {
            // The wheel colliders use 12 substeps below a speed of 5 and 15 substeps above it.
            w.collider.ConfigureVehicleSubsteps(5, 12, 15);
            w.collider.mass = handlingData.wheelMass;
            w.collider.wheelDampingRate = ConstWheelDampingRate;
                w.collider.suspensionDistance = handlingData.suspensionDistance;
                w.collider.forceAppPointDistance = 0;
                w.collider.center = Vector3.up*handlingData.wheelDistance;
            var mf = w.renderWheel.GetComponent<MeshFilter>();

            float meshdiam = 0;
            var bnds = mf.sharedMesh.bounds;
            // Half the mesh height, which is the radius of the unscaled wheel. For example, bounds
            // height 0.7 and wheelHeightScale 1.2 give a collider radius of 0.35 × 1.2 = 0.42.
            meshdiam = bnds.size.y/2;
            /// Size
            
            var scl = new Vector3(handlingData.wheelWidthScale, handlingData.wheelHeightScale, handlingData.wheelHeightScale);
            // The width scale goes on x and the height scale on both y and z, so the wheel stays
            // round.
            w.renderWheel.transform.localScale = scl;

            w.collider.radius = meshdiam*handlingData.wheelHeightScale;

            JointSpring ss = w.collider.suspensionSpring;
            
            float k=0;
            // suspensionBias splits the target position between the axles. With a target of 0.5
            // and a bias of 0.4, front wheels get 0.5 × 0.6 = 0.3 and rear wheels 0.5 × 0.4 = 0.2.
            if (w.IsFront)
            {
                k = (1-handlingData.suspensionBias);
            }
            else
            {
                k = (handlingData.suspensionBias);
            }
            ss.targetPosition = handlingData.suspensionTargetPosition * k;
            ss.damper = handlingData.suspensionDamper;
            ss.spring = handlingData.suspensionSpring;
            // JointSpring is a struct, so the edited copy has to be assigned back for the change
            // to take effect.
            w.collider.suspensionSpring = ss;





            // Both curves get the same fixed shape with stiffness 1. The same struct copy is
            // assigned to sideways friction first and then to forward friction.
            var fr = w.collider.sidewaysFriction;

            fr.extremumSlip = 0.18f;
            fr.extremumValue = 1;
            fr.asymptoteSlip = 49.99762f;
            fr.asymptoteValue = 0.1564344f;
            fr.stiffness = 1;
            w.collider.sidewaysFriction = fr;

            fr.extremumSlip = 0.18f;
            fr.extremumValue = 1;
            fr.asymptoteSlip = 49.99762f;
            fr.asymptoteValue = 0.1564344f;
            fr.stiffness = 1;
            w.collider.forwardFriction = fr;
        }
    }

    bool ShouldSteer(VehicleWheel wheel)
    {
        return wheel.IsFront;
    }


    /// <summary>
    /// Computes rpm / fixedDeltaTime × radius × mass and keeps the sign of rpm. Example: rpm 600,
    /// step 0.02, radius 0.4 and mass 20 give 30000 × 0.4 × 20 = 240000.
    /// </summary>
    public float GetWheelTorque(WheelCollider wheel)
    {
        return wheel.rpm / Time.fixedDeltaTime * wheel.radius * wheel.mass;
    }

    public float FullBrakeTorque = 0;

    /// <summary>
    /// Averages the signed values over the wheels before taking the absolute value, so wheels
    /// turning in opposite directions cancel out.
    /// </summary>
    public void OnStartUseBrake()
    {
        FullBrakeTorque = 0;
        foreach (var w in vehicle.wheels)
            FullBrakeTorque += GetWheelTorque(w.collider);
        FullBrakeTorque /= vehicle.wheels.Count;
        FullBrakeTorque = Mathf.Abs(FullBrakeTorque);

    }

    /// <summary>
    /// Converts m/s to km/h: 25 m/s becomes 90 km/h.
    /// </summary>
    public float GetSpeedKmh()
    {
        return rb.velocity.magnitude * 3.6f;
    }

    /// <summary>
    /// Drops the vertical part of the velocity, so climbing or falling does not add to the result.
    /// </summary>
    public float GetHorizontalSpeedKmh()
    {
        Vector3 v = rb.velocity;
        v.y = 0;
        return v.magnitude * 3.6f;
    }
    int lastGear, currentGear;
    float currentAccelPower;
    Vector3 baseInertiaTensor;
    /// <summary>
    /// Projects the velocity onto the body's forward axis. Below 0.1 m/s either way the car counts
    /// as stopped (0); otherwise the sign is returned, so rolling back at 2 m/s gives −1.
    /// </summary>
    public int GetMoveDirection()
    {
        float dot = Vector3.Dot(rb.velocity, rb.transform.forward);
        float dotEps = 0.1f;

        if (Mathf.Abs(dot) < dotEps)
        {
            return 0;
        }
        if (dot > 0)
        {
            return 1;
        }
        return -1;
    }

    /// <summary>
    /// Divides the speed range into equal bands of maxVelocity / gears km/h. With 200 and 5 gears
    /// each band is 40 km/h, so 90 km/h gives floor(2.25) + 1 = third gear.
    /// </summary>
    public void ProcessEngineOld()
    {
        float maxVelInKmh = handlingData.maxVelocity;
        float maxVelInMS = handlingData.maxVelocity/3.6f;
        int gears = handlingData.gears;
        float delta = (float) maxVelInKmh / gears;

        float speed = GetSpeedKmh();

        currentGear = (int)Mathf.Floor(speed / delta);
        // Speed is a magnitude and is never negative, so currentGear is at least 1 and the
        // division by it below never divides by zero.
        currentGear ++;
        if (currentGear > gears)
        {
            currentGear = gears;

        }

        lastGear = currentGear;

        // Evaluated left to right as (driveForce × 10 / gear) × 10: driveForce 0.3 in third gear
        // gives 3 / 3 × 10 = 10, so higher gears get less power.
        currentAccelPower = handlingData.driveForce * 10 / currentGear*10;

		/// HACK Скорость
		Vector3 vv = rb.velocity;
		// Scales the velocity down to maxVelocity in m/s and keeps its direction.
		if (vv.magnitude > maxVelInMS)
		{
			rb.velocity = rb.velocity.normalized * maxVelInMS;
		}
    }

	/// <summary>
	/// Works like ProcessEngineOld except that the gear bands are scaled by gearSwitchPoint. With
	/// 200 km/h, 5 gears and 0.8, bands are 32 km/h, so 70 km/h gives third gear here instead of
	/// second.
	/// </summary>
	public void ProcessEngine()
	{
		float maxVelInKmh = handlingData.maxVelocity;
		float maxVelInMS = handlingData.maxVelocity/3.6f;
		int gears = handlingData.gears;
		float delta = (float) maxVelInKmh / gears * handlingData.gearSwitchPoint;

		float speed = GetSpeedKmh();

		currentGear = (int)Mathf.Floor(speed / delta);
		currentGear ++;
		if (currentGear > gears)
		{
			currentGear = gears;
			
		}
		
		lastGear = currentGear;
		
		currentAccelPower = handlingData.driveForce * 10 / currentGear*10;
		
		/// HACK Скорость
		Vector3 vv = rb.velocity;
		if (vv.magnitude > maxVelInMS)
		{
			rb.velocity = rb.velocity.normalized * maxVelInMS;
		}
	}


    float pedalThrottle = 0;
    float pedalBrake = 0;

    float dbgRearFriction = 0;
    float dbgFrontFriction = 0;
    float dbgRearFrictionX = 0;
    float dbgFrontFrictionX = 0;

	/// <summary>
	/// Resets both pedals each step, then looks only at the sign of controlVertical. Input in the
	/// direction of travel, or any input while stopped, becomes throttle (+1 forward, −1 reverse);
	/// input against the direction of travel becomes braking. With no input both pedals stay 0, and
	/// the brake step then applies the idle hold torque.
	/// </summary>
	public void ProcessTranssmision() 
	{
        int moveDirection = GetMoveDirection();

        pedalBrake = 0;
		pedalThrottle = 0;

		if (controlVertical == 0)
		{
			
		}
		else
		{
			if (controlVertical > 0)
			{
                if (moveDirection == (1) || (moveDirection == 0))
				{
					// gas
					pedalThrottle = 1;

				}
				else {
					// break
					pedalBrake = 1;
				}
			}

			if (controlVertical < 0)
            {
                if (moveDirection == (-1) || (moveDirection == 0))
				{
					// gas backward
					pedalThrottle = -1;

				}
				else {
					// break
					pedalBrake = 1;
				}
			}
		}

    }

    public float GetRealSpeedKmh()
    {
        return GetSpeedKmh() * 0.7f;
    }

	/// <summary>
	/// Front wheels only. The left-front wheel gets k = 0.6 when steering right, and the
	/// right-front wheel gets 0.6 otherwise, including when there is no input. The speed term
	/// reaches 1 at 200 / 1.5 ≈ 133 km/h.
	/// </summary>
	void ProcessWheelSteer(VehicleWheel wheel)
    {
        if (ShouldSteer(wheel))
        {
			float k = 1;


			if (controlHorizontal > 0)
			{
				if (wheel.alignment == WheelAlignment.LeftFront)
				{
					k = 0.6f;
				}
				else
				{
					k = 1;
				}
			}
			else {
				if (wheel.alignment == WheelAlignment.RightFront)
				{
					k = 0.6f;
				}
				else
				{
					k = 1;
				}
			}


            float min = 10;
            float max = 90;
            max = Mathf.Min(max, handlingData.steeringLock);

            float velo = GetSpeedKmh();
			
			float maxVelKmh = 200;
			float k2 = velo/maxVelKmh;
			k2 *= 1.5f;
			k2 = Mathf.Clamp(k2,0,1);
			float currentMaxSteer = Mathf.LerpAngle(max,min,k2);

            if (velo <= ConstMaxLowSpeed || controlHandbrake > 0)
            {
                currentMaxSteer = handlingData.steeringLock;
            }

            float steerLerp = 0f;
            if (controlHorizontal == 0)
            {
                steerLerp = 0.4f;
            }
            else
            {
                steerLerp = 0.1f;
            }

            // This overrides both limits computed above, so the target angle is always max ×
            // controlHorizontal × k, where max is the smaller of 90 and steeringLock.
            currentMaxSteer = max;
            // Moves 40% of the way toward the target each step when centering and 10% when
            // steering. For example, going from 0 toward 30 degrees while steering gives 3 degrees
            // on the first step.
            wheel.collider.steerAngle = Mathf.Lerp(wheel.collider.steerAngle , currentMaxSteer * controlHorizontal*k, steerLerp);
        }

    }
    /// <summary>
    /// Front wheels get the driveBias share of the power and rear wheels the rest, so driveBias 0
    /// sends all torque to the rear and 1 sends it all to the front.
    /// </summary>
    void ProcessWheelMotor(VehicleWheel wheel) 
	{

        float brake = 0;

        if (wheel.IsFront)
        {
            brake = handlingData.driveBias;
        }
        else
        {
            brake = 1 - handlingData.driveBias;
        }
        
        // The sign of pedalThrottle sets the direction. Example: power 10, driveBias 0.3 and full
        // throttle give a front wheel 10 × 0.3 = 3.
        wheel.collider.motorTorque = (currentAccelPower * (brake)) * pedalThrottle;

	}

    /// <summary>
    /// Clears the torque first, so the brakes release while throttle is applied. Example with
    /// brakeBias 0.6 and full pedal: front b = 0.6 and torque 0.6 × 0.6 × 20000 = 7200. Rear with
    /// handbrake: b = 0.4 + 1, clamped to 1, and torque 1 × 0.4 × 20000 = 8000. With neither pedal
    /// pressed, a hold torque of 1600 is applied.
    /// </summary>
    void ProcessWheelBrakeOld(VehicleWheel wheel)
    {
        wheel.collider.brakeTorque = 0;

        if (pedalBrake > 0 || controlHandbrake > 0)
        {
            float brake = 0;
            if (wheel.IsFront)
            {
                brake = handlingData.brakeBias;
            }
            else
            {
                brake = 1 - handlingData.brakeBias;
            }

            float b = pedalBrake*(brake);
           
            if (wheel.IsRear)
                b += controlHandbrake;
            b = Mathf.Clamp(b,0,1);
                
            wheel.collider.brakeTorque = b*brake*20000;

        }
        else if (pedalBrake == 0 && pedalThrottle == 0)
        {
            wheel.collider.brakeTorque = 1600;// IdleBrakeTorque; 
        }
    }

	/// <summary>
	/// Unlike ProcessWheelBrakeOld there is no clamp, the share is applied once, and brakeForce
	/// scales the result. Example with brakeBias 0.6, brakeForce 1 and full pedal: front wheels get
	/// 12000 and rear wheels 8000, plus 10000 from a full handbrake regardless of bias.
	/// </summary>
	void ProcessWheelBrake(VehicleWheel wheel)
	{
		wheel.collider.brakeTorque = 0;
		
		if (pedalBrake > 0 || controlHandbrake > 0)
		{
			float brake = 0;
			if (wheel.IsFront)
			{
				brake = handlingData.brakeBias;
			}
			else
			{
				brake = 1 - handlingData.brakeBias;
			}
			
			float b = pedalBrake*(brake) * handlingData.brakeForce * 20000;

			if (wheel.IsRear)
				b += controlHandbrake * 10000;
			
			wheel.collider.brakeTorque = b;
			
		}
		else if (pedalBrake == 0 && pedalThrottle == 0)
		{
			wheel.collider.brakeTorque = 1600;// IdleBrakeTorque; 
		}
	}

    void ProcessDownforce() {

        // Linear in speed: at 30 m/s this is a continuous force of 6000 along the body's down
        // axis.
        rb.AddForce(-transform.up * 200 * rb.velocity.magnitude);
    }

    /// <summary>
    /// Sets the body's angular drag and, on rear wheels, pushes sideways against the steer input at
    /// the wheel's position at body height. It then builds a sideways stiffness and a forward
    /// stiffness from 1, scaled by traction_Multi depending on axle and driveBias. Both are cut by
    /// traction_Loss when either slip reaches slipLimit, the forward value on any wheel also by
    /// frontTracDelta, and the front sideways value by frontWheelStiffDelta. Example: a slipping
    /// front wheel with driveBias 1 ends at sideways 0.5 × 0.7 × 0.8 = 0.28 and forward 0.7 × 0.6 =
    /// 0.42.
    /// </summary>
    void ProcessWheelTraction(VehicleWheel wheel)
    {
        rb.angularDrag = 0.5f;
        
        float traction = traction_Multi;
        float tractionLoss = traction_Loss;
        
        if (wheel.IsRear)
        {
            var forceHere = wheel.renderWheel.transform.position;
            var carPos = transform.position;
            forceHere.y = carPos.y;
            rb.AddForceAtPosition(transform.right * -sideAngularVelDelta * (controlHorizontal), forceHere);
        }
        
        WheelHit hit;
        
        wheel.collider.GetGroundHit(out hit);
        
        
        float tractionX = 1;
        float stiffnessY = 1;
        
        float sufLossX = 1;
        float contLossY = 1;
        
        
        if (wheel.IsRear)
        {
            if (handlingData.driveBias == 0)
            {// FWD
                sufLossX = tractionX * 1f;
                contLossY = stiffnessY * traction;
            }
            else if (handlingData.driveBias == 1)
            {// RWD
                sufLossX = tractionX * 1f;
                contLossY = stiffnessY * 1;
            }
            else
            {// AWD?
                contLossY = stiffnessY * traction;
            }
        }
        else
        {
            if (handlingData.driveBias == 0)
            {// FWD
                sufLossX = tractionX * 1;
                contLossY = stiffnessY * 1;
            }
            else if (handlingData.driveBias == 1)
            {// RWD
                sufLossX = tractionX * 1;
                contLossY = stiffnessY * traction;
            }
            else
            {// AWD?
                contLossY = stiffnessY * traction;
            }
        }
        
        
        if (Mathf.Abs(hit.forwardSlip) >= slipLimit || Mathf.Abs(hit.sidewaysSlip) >= slipLimit)
        {
            sufLossX *= traction_Loss;
            contLossY *= traction_Loss;
            sufLossX *= frontTracDelta;
        }
        
        if (wheel.IsFront)
        {
            
            contLossY *= frontWheelStiffDelta;
        }
        
        
        // The struct copy is filled and assigned once for sideways and again for forward, because
        // assigning copies the curve.
        WheelFrictionCurve nFriction = wheel.collider.sidewaysFriction;
        nFriction.extremumSlip = 0.18f;
        nFriction.extremumValue = 1;
        nFriction.asymptoteSlip = 49.99762f;
        nFriction.asymptoteValue = 0.1564344f;
        nFriction.stiffness = contLossY;
        wheel.collider.sidewaysFriction = nFriction;
        
        nFriction.extremumSlip = 0.18f;
        nFriction.extremumValue = 1;
        nFriction.asymptoteSlip = 49.99762f;
        nFriction.asymptoteValue = 0.1564344f;
        nFriction.stiffness = sufLossX;
        wheel.collider.forwardFriction = nFriction;
        
        if (wheel.IsRear)
        {
            dbgRearFriction = contLossY;
            dbgRearFrictionX = sufLossX;
        }
        else
        {
            dbgFrontFriction = contLossY;
            dbgFrontFrictionX = sufLossX;
        }
    }
    
    /// <summary>
    /// Builds forward and sideways grip factors from a base of 1.5, scaled by tractionMultiplier on
    /// the axle and driveBias cases listed. Both factors are then multiplied by tractionLoss once
    /// forward slip reaches the static SlipLimit; neither is assigned to the collider.
    /// </summary>
    void ProcessWheelFriction(VehicleWheel wheel)
    {
        WheelHit hit;
        
        wheel.collider.GetGroundHit(out hit);
        
        
        float slipLimit = SlipLimit;
        
        float forceLocalSlipFw = 1.5f;
        float forceLocalSlipSide = 1.5f;
        
        float suffLoss = 1;
        float controlLoss = 1;
        
        if (wheel.IsRear)
        {
            if (handlingData.driveBias == 0)
            {// FWD
                suffLoss = forceLocalSlipFw * 1f;
                controlLoss = forceLocalSlipSide * handlingData.tractionMultiplier;
            }
            else if (handlingData.driveBias == 1)
            {// RWD
                suffLoss = forceLocalSlipFw * 1f;
                controlLoss = forceLocalSlipSide * 1;
            }
            else
            {// AWD?
                controlLoss = forceLocalSlipSide * handlingData.tractionMultiplier;
            }
        }
        else
        {
            if (handlingData.driveBias == 0)
            {// FWD
                suffLoss = forceLocalSlipFw * 1;
                controlLoss = forceLocalSlipSide * 1;
            }
            else if (handlingData.driveBias == 1)
            {// RWD
                suffLoss = forceLocalSlipFw * 1;
                controlLoss = forceLocalSlipSide * handlingData.tractionMultiplier;
            }
            else
            {// AWD?
                controlLoss = forceLocalSlipSide * handlingData.tractionMultiplier;
            }
        }
        
        
        if (Mathf.Abs(hit.forwardSlip) >= slipLimit)
        {
            suffLoss *= handlingData.tractionLoss;
            controlLoss *= handlingData.tractionLoss;
        }
        
    }
    
    /// <summary>
    /// Each if/else block overwrites the one before it, so both factors reach the steering step as
    /// 2. Any nonzero steering input then halves the forward factor to 1 on every wheel, whichever
    /// branch runs. Finally the body's angular drag is set to 0.
    /// </summary>
    void ProcessWheelFixedStiffness(VehicleWheel wheel)
    {
        WheelHit hit;
        
        wheel.collider.GetGroundHit(out hit);
        
        
        float slipLimit = SlipLimit;
        
        float suffLoss = 1;
        float controlLoss = 1;
        
        
        if (wheel.IsRear)
        {
            suffLoss = 0.2f;
            controlLoss = 1;
        }
        else
        {
            suffLoss = 0.7f;
            controlLoss = 1;
        }
        
        if (wheel.IsRear)
        {
            suffLoss = 0.1f;
            controlLoss = 0.5f;
        }
        else
        {
            suffLoss = 0.1f;
            controlLoss = 0.5f;
        }
        
        if (wheel.IsRear)
        {
            suffLoss = 0.05f;
            controlLoss = 1f;
        }
        else
        {
            suffLoss = 0.5f;
            controlLoss = 1f;
        }
        
        if (wheel.IsRear)
        {
            suffLoss = 2;
            controlLoss = 2;
        }
        else
        {
            suffLoss = 2;
            controlLoss = 2;
        }
        
        if (controlHorizontal > 0)
        {
            if (wheel.alignment == WheelAlignment.LeftFront)
            {
                suffLoss *= 0.5f;
            }
            else
            {
                suffLoss *= 0.5f;
            }
        }
        else if (controlHorizontal < 0)
        {
            if (wheel.alignment == WheelAlignment.RightFront)
            {
                suffLoss *= 0.5f;
            }
            else
            {
                suffLoss *= 0.5f;
            }
        }
        
        rb.angularDrag = 0.0f;
    }
    
    /// <summary>
    /// Zero means not yet recorded. Each value is set once per component, so the 0–100 km/h time is
    /// logged only the first time.
    /// </summary>
    private float time_1to100start = 0;
    private float time_1to100finish = 0;

    /// <summary>
    /// The engine step sets currentAccelPower and the transmission step sets the pedals; both must
    /// run before the wheel loop, which reads them.
    /// </summary>
    void FixedUpdate()
    {
        ProcessEngineOld();
        ProcessTranssmision();
        ProcessDownforce();

		float spd = GetSpeedKmh();
		if (spd > 0.5f)
		{
			if (time_1to100start == 0)
			{
				// Movement during the first second of play is ignored.
				if (Time.time > 1)
					time_1to100start = Time.time;
			}
		}
		if (spd >= 100)
		{
			if (time_1to100finish == 0)
			{
				time_1to100finish = Time.time;
				Debug.Log("1 to 100 kmh: " + (time_1to100finish-time_1to100start));
			}
		}

        foreach (VehicleWheel w in vehicle.wheels)
        {
            ProcessWheelSteer(w);
            ProcessWheelMotor(w);
            ProcessWheelBrakeOld(w);
        }
    }

    /// <summary>
    /// Left-hand wheels are turned 180 degrees about y. While the handbrake is held, rear wheels
    /// still follow the collider's position, but their visual rotation stays frozen.
    /// </summary>
    void Update() {
        
        foreach (var w in vehicle.wheels)
        {
            var pos = Vector3.zero;
            Quaternion rot;
            
            
            w.collider.GetWorldPose(out pos, out rot);
            
            if (w.IsLeftHand)
            {
                rot *= Quaternion.Euler(0,180,0);
            }

            w.renderWheel.transform.position = pos;
            
            if (w.IsRear)
            {
                if (controlHandbrake > 0)
                {
                    continue;
                }
            }
            w.renderWheel.transform.rotation = rot;
        }

        // Adds three debug lines every frame; the friction values are those last stored by
        // ProcessWheelTraction.
        System_DbgTxt.AddDbgTxt("Base: Gear=" + currentGear + " Speed=" + (int)GetSpeedKmh());
        System_DbgTxt.AddDbgTxt("TractionX: frontStiff=" + dbgFrontFrictionX.ToString("0.00") + " rearStiff=" + dbgRearFrictionX.ToString("0.00"));
        System_DbgTxt.AddDbgTxt("TractionY: frontStiff=" + dbgFrontFriction.ToString("0.00") + " rearStiff=" + dbgRearFriction.ToString("0.00"));
    }
}
