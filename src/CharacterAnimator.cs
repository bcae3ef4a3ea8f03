/*
 * Drives a character's Animator from gameplay state. Each frame Update works out a lower-body
 * state from vehicle, grounding, movement and crouch, and a torso state from the weapon state and
 * input. While bAutoAnimate is true it writes both as one-hot bool parameters and watches the
 * torso layer to tell Character when reload, throw, raise, lower and punch clips have finished.
 * LateUpdate runs after the Animator has posed the skeleton: it adds yaw and pitch to the two
 * spine bones and a clamped, smoothed head turn to the neck, then records the muzzle transform.
 * Start must run first, since it caches the components and bones that everything else reads.
 */
using UnityEngine;

/// <summary>
/// this is a wrapper over the Animator class
/// 
/// for various arrangements of weapons it should animate the character accordingly.
/// dependent on input, state, etc.
/// </summary>
public class CharacterAnimator : MonoBehaviour {

    // when true the states transition according animations that depend on input (used for main character)
    // when false (enableAnimationOverride) the states can be set directly (used for other characters for example)
    public bool bAutoAnimate = true;

    /// <summary>
    /// These bones are looked up by name in Start and stay null if the rig lacks them. LateUpdate
    /// checks each one before rotating it, and setHelmet parents its anchor to bone_head.
    /// </summary>
    private Transform bone_spine, bone_spine1, bone_head, bone_neck;

    private Animator an;
    private Character ch;
    private CharacterInput ci;
    /// <summary>
    /// Only some characters carry a NetPlayer. When one is present, selectAnimState measures
    /// movement from its lastMoveDelta instead of ch.moveDirectionXZ.
    /// </summary>
    private NetPlayer np;

    /// <summary>
    /// Update overwrites both fields every frame from the select methods, so values given through
    /// setAnimation or setTorsoAnimation last only until the next Update.
    /// </summary>
    private CharacterState state;
    private CharacterTorsoState torsoState;


    /// <summary>
    /// Maps a lower-body state to the Animator state name used by Animator.Play. Only SittingIdle
    /// and UnarmedIdle have names; every other state yields an empty string.
    /// </summary>
    public string findStateNameForAnim(CharacterState s)
    {
        switch(s)
        {
            case CharacterState.SittingIdle: return "Sitting";
            case CharacterState.UnarmedIdle: return "Idle_Unarmed";
            default: return string.Empty;
        }
    }

    public void setAnimation(CharacterState ant, bool bNoLerp = false)
    {
        state = ant;
        // With bNoLerp the Animator jumps straight into the named state with no cross-fade.
        // Without it, only the field is updated.
        if (bNoLerp)
        {
            string stateName = findStateNameForAnim(ant);
            // An empty name means the state has no direct mapping, so it is logged instead of
            // being passed to Play.
            if (stateName.Length == 0)
            {
                Core.DebugLog("State not found for anim " + ant.ToString());
            }
            else
            {
                an.Play(stateName);
            }
        }
    }
    public void setTorsoAnimation(CharacterTorsoState an)
    {
        torsoState = an;
    }

    void Start()
    {
        an = GetComponent<Animator>();
        ch = GetComponent<Character>();
        ci = GetComponent<CharacterInput>();
        np = GetComponent<NetPlayer>();
        bone_spine = transform.FindDeepChild("bb_male_Spine");
        bone_spine1 = transform.FindDeepChild("bb_male_Spine1");
        bone_head = transform.FindDeepChild("bb_male_Head");
        bone_neck = transform.FindDeepChild("bb_male_Neck");
    }

    private bool bAllowHeadLook = true;
    public void setBAllowHeadLook(bool b) 
    {
        bAllowHeadLook = b;
        // Resetting the smoothed yaw makes the head start from straight ahead the next time head
        // look runs, instead of from an old angle.
        curHeadYaw = 0.0f;
    }


    // Determines the Anim state of the TORSO, which contains the weapon and 
    // other animations like punches
    private CharacterTorsoState selectTorsoAnimState()
    {
        // Animator speed is reset to 1 on every call and raised only for reload (1.5) and weapon
        // raise or lower (weaponChangeAnimSpeed). Animator.speed scales every layer, so the legs
        // also play faster during those actions.
        an.speed = 1.0f;

        // Checks run in priority order: vehicle and sprint force Unarmed, then melee punches, then
        // the remaining weapon states, and the weapon class last. As a result, ch.curWeapon is
        // read only when no special weapon state is active.
        if (ch.currentVehicle)
        {
            return CharacterTorsoState.Unarmed;
        }

        if(ch.isSprinting())
        {
            return CharacterTorsoState.Unarmed;
        }

        if (ch.wpState == CharWeaponState.Melee)
        {
            return CharacterTorsoState.MeleePunch;
        }
        if (ch.wpState == CharWeaponState.MeleeMirrored)
        {
            return CharacterTorsoState.MeleePunchMirrored;
        }

        if (ch.wpState == CharWeaponState.None)
        {
            // With no weapon, any nonzero sideways input of either sign selects UnarmedRunForward
            // for the torso.
            if (ci.sideMove > 0)
            {
                return CharacterTorsoState.UnarmedRunForward;
            }
            if(ci.sideMove < 0)
            {
               return CharacterTorsoState.UnarmedRunForward;
            }

            return CharacterTorsoState.Unarmed;
        }
        else if (ch.wpState == CharWeaponState.Reload)
        {
            an.speed = 1.5f;

            // Pistols get their own reload clip; every other weapon uses the rifle reload.
            if(ch.isUsingPistol())
            return CharacterTorsoState.PistolReload;
            return CharacterTorsoState.RifleReload;
        }
        else if (ch.wpState == CharWeaponState.ThrowGrenade)
        {
            return CharacterTorsoState.Throw;
        }else if(ch.wpState == CharWeaponState.Raise)
        {
            an.speed = weaponChangeAnimSpeed;
            return CharacterTorsoState.RifleRaiseFromShoulderToLowerHold;
        }else if(ch.wpState == CharWeaponState.Lower)
        {
            an.speed = weaponChangeAnimSpeed;
            return CharacterTorsoState.RiflePutBackToShoulderFromLower;
        }
        else if (ch.curWeapon.weaponClass == WeaponClass.HandGun)
        {
            // Both branches return the same pose, so a held pistol or rifle shows its aim torso
            // whether or not bAim is set.
            if (ci.bAim)
            {
                return CharacterTorsoState.PistolAim;
            }
            else
            {
                return CharacterTorsoState.PistolAim;
            }
        }
        else if (ch.curWeapon.weaponClass == WeaponClass.Rifle)
        {
            if (ci.bAim)
            {
                return CharacterTorsoState.RifleAim;
            }
            else
            {
                return CharacterTorsoState.RifleAim;
            }
        }
        // Reached when the weapon class is neither HandGun nor Rifle.
        return CharacterTorsoState.Unarmed;
    }

    // Determines the Anim state of the LOWER body, this includes the running animationsm
    // weapon idle look (pistol), etc.
    private CharacterState selectAnimState()
    {
        // Vehicle and airborne checks come before any movement test, so a seated or falling
        // character never gets a run or idle state.
        if (ch.currentVehicle)
        {
            return CharacterState.SittingIdle;
        }

        if (!ch.bOnGround)
        {
            return CharacterState.InAir;
        }

        float xzMag;

        // Characters with a NetPlayer use the last replicated movement delta; others use their
        // wanted move direction. Both are compared as squared lengths.
        if(np != null)
        {
            xzMag = np.lastMoveDelta.sqrMagnitude;
        }else
        {
            xzMag = ch.moveDirectionXZ.sqrMagnitude;
        }
              
        // A squared length of 0.1 means a speed of about 0.316. For example, a move of (0.2, 0.2)
        // has sqrMagnitude 0.08 and counts as standing still.
        if (xzMag > 0.1f)
        {
            if (ch.isSprinting())
            {
                return CharacterState.SprintForward;
            }

            // Crouch strafe needs the absolute value of sideMove above minSideMoveToUseStrafeAnim
            // (0.5). For example, sideMove 0.3 stays on UnarmedCrouchForward, while 0.7 picks
            // CrouchStrafeRight.
            if (ch.bCrouch)
            {
                if (ci.sideMove > minSideMoveToUseStrafeAnim)
                {
                    return CharacterState.CrouchStrafeRight;
                }
                if (ci.sideMove < -minSideMoveToUseStrafeAnim)
                {
                    return CharacterState.CrouchStrafeLeft;
                }
                return CharacterState.UnarmedCrouchForward;
            }
            // Standing strafes use the pistol strafe states whatever weapon is held.
            if (ci.sideMove > minSideMoveToUseStrafeAnim)
            {
                return CharacterState.PistolStrafeRight;
            }
            if (ci.sideMove < -minSideMoveToUseStrafeAnim)
            {
                return CharacterState.PistolStrafeLeft;
            }
            return CharacterState.UnarmedRunForward;
        }


        if (ch.bCrouch)
        {
            return CharacterState.UnarmedCrouchIdle;
        }


        return CharacterState.UnarmedIdle;
    }

    public void onRespawn()
    {
        // Looks up NetPlayer again because selectAnimState chooses its movement source by whether
        // np is null.
        np = GetComponent<NetPlayer>();
    }

    private float NormalizeAngle(float degrees)
    {
        // Maps any angle into the range 0 to 360. C# % keeps the sign of the dividend, so -30
        // stays -30 and then becomes 330; 725 becomes 5.
        degrees = degrees % 360;
        if (degrees < 0)
        {
            degrees = degrees + 360;
        }
        return degrees;
    }
    /// <summary>
    /// Smoothed neck yaw, carried between frames so the head turns at a limited rate.
    /// </summary>
    float curHeadYaw = 0.0f;
    /// <summary>
    /// With useTuning on, pitchOff is added to the spine pitch, yaw2 replaces the per-pose yaw
    /// values, and extraPitch is ignored.
    /// </summary>
    public float pitchOff = 0.0f, yaw2 = 0.0f;
    public bool useTuning = false;
    /// <summary>
    /// Runs after the Animator has written this frame's pose, so each Rotate below adds to the
    /// animated bone rotation instead of being replaced by it.
    /// </summary>
    void LateUpdate()
    {
        float tweakYaw = 0.0f;
        // Spine pitch follows the look pitch scaled by pitchDelta. For example, pitch 30 gives 9.3
        // degrees.
        float tweakPitch = ci.pitch * pitchDelta;

        float extraPitch = 0.0f;


        // Layer 0 holds the lower-body state and layer 1 the torso. The corrections below are
        // chosen per torso clip and, when crouched, per lower-body clip.
        AnimatorStateInfo info = an.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo torsoInfo = an.GetCurrentAnimatorStateInfo(1);
        if(torsoInfo.IsName("MeleePunch"))
        {
            if (ch.bCrouch)
            {
                tweakYaw = 5.0f;
            }
            else
            {
                tweakYaw = -25.0f;
            }
        }
        if(torsoInfo.IsName("MeleePunchMirrored"))
        {
            if (ch.bCrouch)
            {
                tweakYaw = 40.0f;
            }
            else
            {
                tweakYaw = 25.0f;
            }
        }

        // Crouched rifle aim picks its correction from the current crouch movement clip; standing
        // rifle aim always uses -25 yaw and -5 pitch.
        if (torsoInfo.IsName("RifleAim"))
        {
            if (ch.bCrouch)
            {
                if(info.IsName("CrouchStrafeLeft"))
                {
                    tweakYaw = -20.0f;
                    extraPitch = -5.0f;
                }else if(info.IsName("CrouchStrafeRight"))
                {
                    tweakYaw = -20.0f;
                }else if(info.IsName("Crouch_Walk_Forward"))
                {
                    tweakYaw = -5.0f;
                    extraPitch = -10.0f;
                }
                else
                {
                    tweakYaw = 5.0f;
                    extraPitch = -20.0f;
                }
            }
            else
            {
                tweakYaw = -25.0f;
                extraPitch = -5.0f;
            }
        }
        if (torsoInfo.IsName("PistolAim"))
        {
            if (ch.bCrouch)
            {
                if(info.IsName("CrouchStrafeLeft"))
                {
                    tweakYaw = -20.0f;
                }else if (info.IsName("CrouchStrafeRight") )
                {
                    tweakYaw = -25.0f;
                    extraPitch = 5.0f;
                }
                else if (info.IsName("Crouch_Walk_Forward"))
                {
                    tweakYaw = -5.0f;
                    extraPitch = -5.0f;
                }else
                {
                    extraPitch = -15.0f;
                }
      }
            else
            {
                extraPitch = -5.0f;
                tweakYaw = -25.0f;
            }
        }

        if(useTuning)
        {
            tweakPitch = tweakPitch + pitchOff;
            tweakYaw = yaw2;
        }else
        {
            tweakPitch += extraPitch;
        }

        // Both spine bones get the same offset, so the visible bend is doubled. For example,
        // standing rifle aim at pitch 30 gives 9.3 - 5 = 4.3 degrees on each bone.
        if (bone_spine != null)
        {
            bone_spine.transform.Rotate(0, tweakYaw, tweakPitch);
        }

        if(bone_spine1 != null)
        {
            bone_spine1.transform.Rotate(0, tweakYaw, tweakPitch);
        }

          if(bone_neck != null && bAllowHeadLook)
        {
            // The head target is character yaw minus camera yaw turned by 180. For example, yaw 10
            // and camYaw 200 give 10 - 20 = -10. Values above 180 are shifted down by 360, then
            // the result is clamped to plus or minus 45.
            float yawToGo = ci.yaw - (ci.camYaw - 180);
            if(yawToGo > 180)
            {
                yawToGo -= 360;
            }
            const float c_headYawTestRange = 45.0f;
            if(yawToGo > c_headYawTestRange)
            {
                yawToGo = c_headYawTestRange;
            }else if(yawToGo < -c_headYawTestRange)
            {
                yawToGo = -c_headYawTestRange;
            }

            const float c_headRotSpeed = 180.0f;
         // MoveTowardsAngle limits the turn to 180 degrees per second, about 3 degrees in a 60 fps
         // frame. The result is applied around the neck's local axes.
         curHeadYaw = Mathf.MoveTowardsAngle(curHeadYaw, yawToGo, Time.deltaTime * c_headRotSpeed);
                bone_neck.transform.Rotate(0, curHeadYaw, 0);
        }

        // The snapshot is taken after the spine and neck offsets, so it records where the muzzle
        // is drawn this frame. A FixedMuzzlePosition is added on first use and reused afterwards.
        if (ch.curWeaponMuzzle != null)
        {
            FixedMuzzlePosition f = ch.curWeaponMuzzle.GetComponent<FixedMuzzlePosition>();
            if (f == null)
            {
                
                f = ch.curWeaponMuzzle.gameObject.AddComponent<FixedMuzzlePosition>();
            }
            f.savedPosition = ch.curWeaponMuzzle.position;
            f.savedRotation = ch.curWeaponMuzzle.rotation;
            f.savedRight = ch.curWeaponMuzzle.right;

        }


    }

    /// <summary>
    /// Static, so all characters share one raise and lower playback speed.
    /// </summary>
    public static float weaponChangeAnimSpeed = 2.0f;
    /// <summary>
    /// Shared threshold on the absolute value of sideMove for choosing strafe clips in
    /// selectAnimState.
    /// </summary>
    public static  float minSideMoveToUseStrafeAnim = 0.5f ;


    public float pitchDelta = 0.31f;

    /// <summary>
    /// Created on the first setHelmet call and kept for later helmet swaps.
    /// </summary>
    GameObject tag_helmet;
    public GameObject curHelmet;
    public void setHelmet(ItemType helmetType)
    {
        // This anchor under the head bone carries the fixed scale, offset and rotation for helmet
        // placement, so each helmet itself is attached with an identity local transform.
        if (tag_helmet == null)
        {
            tag_helmet = new GameObject("tag_helmet");
            tag_helmet.transform.SetParent(bone_head, false);
            tag_helmet.transform.localScale = new Vector3(80, 80, 80);
            tag_helmet.transform.localPosition = new Vector3(9.4f, -9.7f, 0.4f);
            tag_helmet.transform.localEulerAngles = new Vector3(51.657f, -95.86401f, -184.803f);


        }
        if (curHelmet != null)
        {
            // Unparenting detaches the old helmet at once, since Destroy only takes effect at the
            // end of the frame.
            curHelmet.transform.SetParent(null);
            GameObject.Destroy(curHelmet);
            curHelmet = null;
        }

        if (helmetType == ItemType.None)
        {
            return;
        }

        // If no prefab exists for the type this returns null, and the character is left without a
        // helmet.
        curHelmet = ItemManager.Singleton.instanceHelmetForId(helmetType);
        if (curHelmet != null)
        {
            // Colliders on the model are disabled so the attached helmet does not collide with
            // anything.
            Collider[] cs = curHelmet.GetComponentsInChildren<Collider>();
            foreach (Collider c in cs)
            {
                c.enabled = false;
            }
            curHelmet.transform.SetParent(tag_helmet.transform, false);
            curHelmet.transform.localScale = Vector3.one;
            curHelmet.transform.localPosition = Vector3.zero;
            curHelmet.transform.localEulerAngles = new Vector3(0, 0, 0);

        }
    }


    public void enableAnimationOverride()
    {
        // Nothing in this class turns automatic mode back on; only the public bAutoAnimate field
        // can.
        bAutoAnimate = false;
    }

    // Update is called once per frame
    void Update()
    {

        // Both states are recomputed even when bAutoAnimate is false, but they reach the Animator
        // only when it is true.
        state = selectAnimState();
        torsoState = selectTorsoAnimState();
        if (bAutoAnimate)
        {
            setStateVars(state);
            setTorsoStateVars(torsoState);

            // On the torso layer, normalizedTime above 1 means the clip has played past its end.
            // This check runs every frame, so each callback repeats for as long as the Animator
            // stays in that state afterwards.
            AnimatorStateInfo info =  an.GetCurrentAnimatorStateInfo(1);
            if(info.IsName("RifleRaiseFromShoulderToLower"))
            {
                if(info.normalizedTime > 1.0f)
                {
                    ch.onWeaponRaiseFinished();
                }
            }
            if (info.IsName("RiflePutBackToShoulderFromLower"))
            {
                if (info.normalizedTime > 1.0f)
                {
                    ch.onWeaponPutawayFinished();
                }
            }
            if (info.IsName("Throw"))
            {
                if (info.normalizedTime > 1.0f)
                {
                   
                    //the target is to restore weapon state after the animation is done.
                    ch.onThrowAnimDone();
                }
            }

            if (info.IsName("PistolReload"))
            {
                if (info.normalizedTime > 1.0f)
                {
                    
                    //the target is to restore weapon state after the animation is done.
                    ch.onWeaponReloadFinished();
                }
            }
            if (info.IsName("RifleReload"))
            {
                if (info.normalizedTime > 1.0f)
                {
                    
                    //the target is to restore weapon state after the animation is done.
                    ch.onWeaponReloadFinished();
                }
            }
            if(info.IsName("MeleePunch")){
                if(info.normalizedTime > 1.0f) {
                    ch.onMeleePunchFinished();
                }
            }
            if(info.IsName("MeleePunchMirrored")){
                if(info.normalizedTime > 1.0f) {
                    ch.onMeleePunchMirroredFinished();
                }
            }
        }

    }

    void setTorsoStateVars(CharacterTorsoState s)
    {
        // Each torso state sets its own bool and clears all the others, so at most one torso bool
        // is true after this call. selectTorsoAnimState never chooses RifleIdle or PistolIdle.
        an.SetBool("bTorsoUnarmed", (s == CharacterTorsoState.Unarmed));
        an.SetBool("bTorsoRifleIdle", (s == CharacterTorsoState.RifleIdle));
        an.SetBool("bTorsoRifleAim", (s == CharacterTorsoState.RifleAim));
        an.SetBool("bTorsoRifleReload", (s == CharacterTorsoState.RifleReload));
        an.SetBool("bTorsoRifleRaiseFromShoulderToLower", (s == CharacterTorsoState.RifleRaiseFromShoulderToLowerHold));
        an.SetBool("bTorsoRiflePutBackToShoulderFromLower", (s == CharacterTorsoState.RiflePutBackToShoulderFromLower));

        an.SetBool("bTorsoPistolIdle", s == CharacterTorsoState.PistolIdle);
        an.SetBool("bTorsoPistolAim", s == CharacterTorsoState.PistolAim);
        an.SetBool("bTorsoPistolReload", (s == CharacterTorsoState.PistolReload));


        an.SetBool("bTorsoThrow", (s == CharacterTorsoState.Throw));
        an.SetBool("bTorsoMeleePunch",(s == CharacterTorsoState.MeleePunch));
        an.SetBool("bTorsoMeleePunchMirrored",(s == CharacterTorsoState.MeleePunchMirrored));
        an.SetBool("bTorsoUnarmedRunForward", (s == CharacterTorsoState.UnarmedRunForward));
    }

    void setStateVars(CharacterState s)
    {
        // Same one-hot scheme for the base layer: the current state's bool is set and every other
        // one is cleared.
        an.SetBool("bUnarmedIdle", (s == CharacterState.UnarmedIdle));
        an.SetBool("bUnarmedCrouchIdle", (s == CharacterState.UnarmedCrouchIdle));
        an.SetBool("bUnarmedRunForward", (s == CharacterState.UnarmedRunForward));
        an.SetBool("bInAir", (s == CharacterState.InAir));
        // UnarmedCrouchForward drives the bCrouchWalkForward parameter; state and parameter names
        // do not always match.
        an.SetBool("bCrouchWalkForward", (s == CharacterState.UnarmedCrouchForward));
        an.SetBool("bPistolStrafeRight", (s == CharacterState.PistolStrafeRight));
        an.SetBool("bPistolStrafeLeft", (s == CharacterState.PistolStrafeLeft));

        an.SetBool("bCrouchStrafeLeft", (s == CharacterState.CrouchStrafeLeft));
        an.SetBool("bCrouchStrafeRight", (s == CharacterState.CrouchStrafeRight));

        an.SetBool("bSprintForward", (s == CharacterState.SprintForward));

        an.SetBool("bSittingIdle", (s == CharacterState.SittingIdle));
        
    }



    
}
