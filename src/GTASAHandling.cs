/*
 * Fills a set of preset fields from one of six named presets chosen by the GTASaHandler enum, then
 * converts those fields into the settings of a Handling component. Init stores the target through
 * the base class and calls LoadHandling, which overwrites the preset fields. ImportTo then reads
 * them: it rescales some, copies others directly and puts fixed constants in the rest. The order
 * matters, because ImportTo only sees the chosen preset after LoadHandling has run, which is why
 * Handling.Awake calls Init before ImportTo. An enum value that matches no branch leaves the
 * fields at whatever values they already held.
 */
using UnityEngine;

public class GTASAHandling : IExternalHandling {
    
    // SA:MP Handling
    public float fMass;
    /// <summary>
    /// ImportTo divides this by four to give the per-wheel mass.
    /// </summary>
    public float fTurnMass;
    public float fDragMult;
    /// <summary>
    /// ImportTo reads this with y and z swapped and scaled; the worked example is there.
    /// </summary>
    public Vector3 CentreOfMass;
    public int nPercentSubmerged;
    public float fTractionMultiplier;
    public float fTractionLoss;
    public float fTractionBias;
    public int nNumberOfGears;
    public float fMaxVelocity;
    public float fEngineAcceleration;
    public float fEngineInertia;
    /// <summary>
    /// ImportTo compares this against "R", "F" and "4"; any other string leaves driveBias
    /// unchanged.
    /// </summary>
    public string nDriveType;
    public string nEngineType;
    public float fBrakeDeceleration;
    public float fBrakeBias;
    public bool bABS;
    public float fSteeringLock;
    public float fSuspensionForceLevel;
    public float fSuspensionDampingLevel;
    public float fSuspensionHighSpdComDamp;
    public float fSuspensionUpperLimit;
    public float fSuspensionLowerLimit;
    public float fSuspensionBias;
    public float fSuspensionAntiDive;
    public int nMonetaryValue;
    
    
    // GTA SA Handling
    public GTASAHandler GTASaHandler;

    public override void Init(Handling handling)
    {
        // Records the handling as TargetHandling, so later inspector edits here are pushed back
        // through the base OnValidate.
        base.Init(handling);
        
        LoadHandling(GTASaHandler);
    }

    public override void ImportTo(Handling handling)
    {
        handling.mass = fMass;
        // Swaps y and z, doubles x and the preset's y, and triples the preset's z. Infernus (0, 0,
        // -0.25) becomes (0, -0.75, 0), and Admiral (0, -0.40, 0) becomes (0, 0, -0.8).
        handling.centreOfMass = new Vector3(2.0f*CentreOfMass.x, 3.0f*CentreOfMass.z, 2.0f*CentreOfMass.y);
        // Fixed for every preset, replacing the Handling default of 100.
        handling.downForce = 4000.0f;
        handling.steeringLock = fSteeringLock;
        
        var compression = 1f;
        handling.drag = 1f;
        handling.driveForce = fEngineAcceleration;
        
        // Sets driveBias to 0 for "R", 1 for "F" and 0.5 for "4". These are independent checks, so
        // an unmatched string keeps the previous driveBias, which defaults to 0.5 in Handling.
        if(nDriveType == "R")
            handling.driveBias = 0.0f;
        
        if(nDriveType == "F")
            handling.driveBias = 1.0f;
        
        if(nDriveType == "4")
            handling.driveBias = 0.5f;
            
        // For Infernus, 2725.3 / 4 gives a wheelMass of about 681.3.
        handling.wheelMass = fTurnMass/4.0f;
        
        handling.inertiaTensorScale = new Vector3(1.0f, 1.0f, 1.0f);

        handling.driveInertia = 1.0f;
        handling.maxVelocity = fMaxVelocity;
        handling.gears = nNumberOfGears;
        
        handling.brakeForce = 1f;
        handling.brakeBias = fBrakeBias;

        handling.wheelHeightScale = 1f;
        handling.suspensionBias = fSuspensionBias;
        
        // tires
        handling.tractionMultiplier = fTractionMultiplier;
        handling.tractionLoss = fTractionLoss;
        handling.tractionBias = fTractionBias;
        
        // Travel is the span between the two limits. For Infernus that is 0.25 - (-0.10) = 0.35,
        // and for Bike it is -0.06 - (-0.10) = 0.04.
        handling.suspensionDistance = (fSuspensionUpperLimit - fSuspensionLowerLimit);
        handling.suspensionTargetPosition = 0.5f;
        
        // Takes the upper limit alone, so for Bike this is -0.06.
        handling.wheelDistance = fSuspensionUpperLimit;
        handling.gearSwitchPoint = 0.5f;
        // Fixed constants for every preset, replacing the Handling defaults of 35000 and 4500.
        handling.suspensionSpring = 50000f;
        handling.suspensionDamper = 5000f;
    }
    
    /// <summary>
    /// Each preset is a separate if on one enum value. Every branch writes the same set of fields,
    /// so a matched preset fully replaces the previous values, except nMonetaryValue, which no
    /// branch sets.
    /// </summary>
    public void LoadHandling(GTASAHandler handler)
    {
        // Infernus
        if(handler == GTASAHandler.Infernus)
        {
			fMass  =  1400.0f;
			fTurnMass  =  2725.3f;
			fDragMult  =  1.5f;
			CentreOfMass = new Vector3(0.0f, 0.0f, -0.25f);
			nPercentSubmerged  =  70;
			fTractionMultiplier  =  0.7f;
			fTractionLoss  =  0.8f;
			fTractionBias  =  0.50f;
			nNumberOfGears  =  5;
			fMaxVelocity  =  400.0f;
			fEngineAcceleration  =  30.0f;
			fEngineInertia  =  10.0f;
			nDriveType  =  "4";
			nEngineType  =  "P";
			fBrakeDeceleration  =  11.0f;
			fBrakeBias  =  0.51f;
			bABS  =  false;
			fSteeringLock  =  30.0f;
			fSuspensionForceLevel  =  1.20f;
			fSuspensionDampingLevel  =  0.19f;
			fSuspensionHighSpdComDamp  =  0.0f;
			fSuspensionUpperLimit  =  0.25f;
			fSuspensionLowerLimit  =  -0.10f;
			fSuspensionBias  =  0.50f;
			fSuspensionAntiDive  =  0.40f;
        }
        
        // Its centre-of-mass offset is on y, which ImportTo moves onto the Handling's z axis.
        if(handler == GTASAHandler.Admiral)
        {
			fMass  =  1600.0f;
			fTurnMass  =  3921.3f;
			fDragMult  =  1.8f;
			CentreOfMass = new Vector3(0.0f,-0.40f,0.0f);
			nPercentSubmerged  =  75;
			fTractionMultiplier  =  0.75f;
			fTractionLoss  =  0.85f;
			fTractionBias  =  0.52f;
			nNumberOfGears  =  5;
			fMaxVelocity  =  200.0f;
			fEngineAcceleration  =  22.0f;
			fEngineInertia  =  10.0f;
			nDriveType  =  "R";
			nEngineType  =  "P";
			fBrakeDeceleration  =  10.0f;
			fBrakeBias  =  0.53f;
			bABS  =  false;
			fSteeringLock  =  35.0f;
			fSuspensionForceLevel  =  1.30f;
			fSuspensionDampingLevel  =  0.12f;
			fSuspensionHighSpdComDamp  =  0.0f;
			fSuspensionUpperLimit  =  0.28f;
			fSuspensionLowerLimit  =  -0.12f;
			fSuspensionBias  =  0.38f;
			fSuspensionAntiDive  =  0.0f;
        }
        
        // The heaviest preset; its limits give a suspension travel of 0.45 - (-0.21) = 0.66.
        if(handler == GTASAHandler.Huntley)
        {
            fMass  =  3000.0f;
            fTurnMass  =  6000.0f;
            fDragMult  =  2.5f;
            CentreOfMass = new Vector3(0.0f, 0.0f, -0.25f);
            nPercentSubmerged  =  80;
            fTractionMultiplier  =  0.62f;
            fTractionLoss  =  0.89f;
            fTractionBias  =  0.50f;
            nNumberOfGears  =  5;
            fMaxVelocity  =  160.0f;
            fEngineAcceleration  =  100.0f;
            fEngineInertia  =  25.0f;
            nDriveType  =  "4";
            nEngineType  =  "P";
            fBrakeDeceleration  =  7.0f;
            fBrakeBias  =  0.45f;
            bABS  =  false;
            fSteeringLock  =  35.0f;
            fSuspensionForceLevel  =  1.00f;
            fSuspensionDampingLevel  =  0.05f;
            fSuspensionHighSpdComDamp  =  0.0f;
            fSuspensionUpperLimit  =  0.45f;
            fSuspensionLowerLimit  =  -0.21f;
            fSuspensionBias  =  0.45f;
            fSuspensionAntiDive  =  0.30f;
        }
        
        if(handler == GTASAHandler.Elegy)
        {
            fMass  =  1500.0f;
            fTurnMass  =  3500.3f;
            fDragMult  =  2.2f;
            CentreOfMass = new Vector3(0.0f, 0.0f, -0.15f);
            nPercentSubmerged  =  70;
            fTractionMultiplier  =  0.65f;
            fTractionLoss  =  0.9f;
            fTractionBias  =  0.50f;
            nNumberOfGears  =  5;
            fMaxVelocity  =  200.0f;
            fEngineAcceleration  =  50.0f;
            fEngineInertia  =  5.0f;
            nDriveType  =  "R";
            nEngineType  =  "P";
            fBrakeDeceleration  =  11.0f;
            fBrakeBias  =  0.51f;
            bABS  =  false;
            fSteeringLock  =  35.0f;
            fSuspensionForceLevel  =  1.20f;
            fSuspensionDampingLevel  =  0.19f;
            fSuspensionHighSpdComDamp  =  0.0f;
            fSuspensionUpperLimit  =  0.2f;
            fSuspensionLowerLimit  =  -0.10f;
            fSuspensionBias  =  0.50f;
            fSuspensionAntiDive  =  0.40f;
        }
        
        // Identical to Elegy except for engine acceleration (60 instead of 50) and centre of mass.
        // ImportTo turns (0, 0.3, -0.2) into (0, -0.6, 0.6).
        if(handler == GTASAHandler.A45)
        {
            fMass  =  1500.0f;
            fTurnMass  =  3500.3f; 
            fDragMult  =  2.2f;
            CentreOfMass = new Vector3(0.0f, 0.3f, -0.2f);
            nPercentSubmerged  =  70;
            fTractionMultiplier  =  0.65f;
            fTractionLoss  =  0.9f;
            fTractionBias  =  0.50f;
            nNumberOfGears  =  5;
            fMaxVelocity  =  200.0f;
            fEngineAcceleration  =  60.0f;
            fEngineInertia  =  5.0f;
            nDriveType  =  "R";
            nEngineType  =  "P";
            fBrakeDeceleration  =  11.0f;
            fBrakeBias  =  0.51f;
            bABS  =  false;
            fSteeringLock  =  35.0f;
            fSuspensionForceLevel  =  1.20f; 
            fSuspensionDampingLevel  =  0.19f;
            fSuspensionHighSpdComDamp  =  0.0f;
            fSuspensionUpperLimit  =  0.2f;
            fSuspensionLowerLimit  =  -0.10f;
            fSuspensionBias  =  0.50f;
            fSuspensionAntiDive  =  0.40f;
        }
        
        // Matches Infernus except for rear drive, a lower centre of mass (-0.50) and an upper
        // suspension limit below zero.
        if(handler == GTASAHandler.Bike)
        {
            fMass  =  1400.0f;
            fTurnMass  =  2725.3f;
            fDragMult  =  1.5f;
            CentreOfMass = new Vector3(0.0f, 0.0f, -0.50f);
            nPercentSubmerged  =  70;
            fTractionMultiplier  =  0.7f;
            fTractionLoss  =  0.8f;
            fTractionBias  =  0.50f;
            nNumberOfGears  =  5;
            fMaxVelocity  =  400.0f;
            fEngineAcceleration  =  30.0f;
            fEngineInertia  =  10.0f;
            nDriveType  =  "R";
            nEngineType  =  "P";
            fBrakeDeceleration  =  11.0f;
            fBrakeBias  =  0.51f;
            bABS  =  false;
            fSteeringLock  =  30.0f;
            fSuspensionForceLevel  =  1.20f;
            fSuspensionDampingLevel  =  0.19f;
            fSuspensionHighSpdComDamp  =  0.0f;
            fSuspensionUpperLimit  =  -0.06f;
            fSuspensionLowerLimit  =  -0.10f;
            fSuspensionBias  =  0.50f;
            fSuspensionAntiDive  =  0.40f;
        }
        
        
    }
}
