/*
 * Drives one character (the local player, an AI bot or a networked player) through movement,
 * stamina, jumping, parachute descent, weapon switching, shooting, melee, damage, ragdoll death,
 * respawn and vehicle seating. Each physics step, FixedUpdate reads the CharacterInput component,
 * updates the weapon state, fires or punches, and moves the CharacterController. Weapon changes
 * run as a state machine across calls. setNextWeapon starts a Lower or Raise, Invoke timers show
 * or hide models, and animation callbacks (onWeaponPutawayFinished, onWeaponRaiseFinished, the
 * melee and throw callbacks) finish each step. The static list chars holds every instance from
 * Start until OnDestroy and backs the static count, range and distance queries.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class Character : MonoBehaviour
{
    /// <summary>
    /// Set while seated by warpToVehicle and cleared by removeFromVehicle; currentVehicleSeat is
    /// the index passed back to the vehicle's seat position lookups.
    /// </summary>
    public Vehicle currentVehicle = null;
    public int currentVehicleSeat;

    /// <summary>
    /// Gates the camera-centre aiming, inventory ammo use, HUD bar updates, item drop on death and
    /// the saved player name lookup.
    /// </summary>
    public bool bLocalPlayer = false;
    public CharacterAI myAI = null;
	public AITeam team = AITeam.Blues;
    public CharacterAudio chrAudio=null;

	/// <summary>
	/// Kept in 0..100: applyDamage_offline floors it at 0 and addHealth caps it at 100. Alive means
	/// above 0, and FixedUpdate switches to ragdoll as soon as it is 0 or less.
	/// </summary>
	public int health = 100;
    /// <summary>
    /// rank is set on death to countAlives() after this character's health is already 0. For
    /// example, with four alive before the fatal hit, rank becomes 3.
    /// </summary>
    public int kills = 0, rank = 0;

    // Chute stuff
    public GameObject parachute = null;

	// Stuff related to movement
    private string[] maskStr = new string[] { "Default", "Character" };
	/// <summary>
	/// These speeds are the horizontal speed in units per second that FixedUpdate multiplies into
	/// the turned input: walkSpeed while aiming, runSpeed otherwise and sprintSpeed while
	/// sprinting.
	/// </summary>
	public float runSpeed = 4.0f;
	public float sprintSpeed = 9.5f;
	public float walkSpeed = 2.0f;
	public float jumpSpeed = 8.0f;
    /// <summary>
    /// isSprinting needs more stamina than this to start. While sprinting, dropping below twice
    /// this value (1 s) starts a 3 s lockout through forcedNoSprintTime.
    /// </summary>
    private float minSprintTimeToStartSprint = 0.5f;
    public float crouchSpeed = 2.0f;
	/// <summary>
	/// FixedUpdate applies this at twice its value, so free fall gains 40 units/s every second.
	/// </summary>
	public float gravity = 20.0f;
	public Vector3 moveDirection = Vector3.zero;
    public Vector3 moveDirectionXZ = Vector3.zero;
    /// <summary>
    /// Stamina in seconds: it drains at 1 per second while sprinting and refills at 0.75 per second
    /// on the ground otherwise, capped at maxSprintTime. An empty bar refills to 10 in about 13.3
    /// s.
    /// </summary>
    public float curSprintTime;
    public float maxSprintTime = 10f;
    public bool bSprintLimitEnabled = true;
    /// <summary>
    /// Counts down only on grounded, non-sprinting steps; while it is above zero and the sprint
    /// limit is enabled, isSprinting returns false.
    /// </summary>
    private float forcedNoSprintTime = 0;
    public bool bCrouch = false;
	
	/// <summary>
	/// Minimum gap between walking noise events sent to the AI manager; FixedUpdate counts it down.
	/// </summary>
	private float INTERVAL_BETWEEN_AI_WALK_SOUND_EVENTS = 1f;
	public CharacterAnimator ca = null;
	
	public bool bOnGround = false;
	/// <summary>
	/// bOnGround stays true until timeSinceInAir reaches minNotOnGroundTime, so a single airborne
	/// step (for example on a small ledge) is not treated as being in the air.
	/// </summary>
	public float minNotOnGroundTime = 0.1f; public float timeSinceInAir=0f;
	CharacterController controller=null;
	private CharacterInput inp=null;
    /// <summary>
    /// Euler angles written to the transform every physics step; y comes from input yaw normally
    /// and is accumulated from side input while parachuting.
    /// </summary>
    private Vector3 angles=Vector3.zero;
    public float sensitivity = 1.0f; // LocalPlayer

    [HideInInspector]
    public int characterIndex;

	/// <summary>
	/// Set by onButtonJump and cleared at the end of every FixedUpdate, so a press only jumps if
	/// the controller is grounded on the next physics step.
	/// </summary>
	private bool bJumpFlag = false;
	/// <summary>
	/// Time since the last jump; the extra ground-sticking pull in FixedUpdate waits until this
	/// passes 0.2 s so it does not cancel the jump.
	/// </summary>
	private float timeSinceJump;
	/// <summary>
	/// Fire cooldown set to the weapon's fireRate after each shot; firing waits until it is 0 or
	/// less.
	/// </summary>
	private float timeUntilNextAttack=0;
    private bool bPrevBAttack = false;
    /// <summary>
    /// Incremented on every release of the attack input. doFiring stores it in
    /// lastAttackChangeCount, so semi-auto fire needs a release between shots, and its parity picks
    /// the melee punch side. Wrapping from 255 to 0 keeps the alternation, because 256 is even.
    /// </summary>
    public byte attackChangeCounter = 0;
    private int lastAttackChangeCount = -1;


    // Weapon stuff - should be in different component maybe
    public Weapon curWeapon = null;
    /// <summary>
    /// Weapon queued or being raised during a switch; while non-null, isSwitchingWeapon is true and
    /// new switches are refused.
    /// </summary>
    public Weapon nextWeapon = null;
    /// <summary>
    /// Cached "Muzzle" child of curWeapon, used for the muzzle ray and the flash. refreshMuzzleRef
    /// must run after every change to curWeapon or it points at a destroyed object.
    /// </summary>
    public Transform curWeaponMuzzle=null;
	/// <summary>
	/// Firing requires Idle, melee requires NoWeapon, and sprinting requires Idle or NoWeapon;
	/// Raise, Lower, Reload, ThrowGrenade and the melee states block these actions.
	/// </summary>
	public CharWeaponState wpState;
    public PlayerCharacter myPC = null;

    private float timeSinceLastZoneDamage = 0f;

    /// <summary>
    /// Registry of every started character, alive or dead; the static helpers scan it linearly.
    /// </summary>
    public static List<Character> chars = new List<Character>();

    private CharacterAudio.GroundType groundType;
    private float timeUntilNextWalkEvent = 0f;

    /// <summary>
    /// Returns the squared distance from p to the nearest character, dead ones included, so callers
    /// compare it with a squared radius. An empty list gives float.MaxValue.
    /// </summary>
    internal static float findMinDistSQUAREToAnyChar(Vector3 p)
    {
        
        float minDist = float.MaxValue;

        for (int i = 0; i < chars.Count; i++)
        {
            Vector3 dif = chars[i].transform.position - p;
            float distSQ = dif.sqrMagnitude;

            if (minDist > distSQ)
            {
                minDist = distSQ;
            }
        }

        return minDist;
    }

    /// <summary>
    /// Counts characters with health above 0; with countDeads it splits chars into two parts.
    /// </summary>
    internal static int countAlives()
    {
        int rv = 0;
        for (int i = 0; i < chars.Count; i++)
        {
            if (chars[i].isAlive())
            {
                rv++;
            }
        }
        return rv;
    }

    internal static int countDeads()
    {
        int rv = 0;
        for (int i = 0; i < chars.Count; i++)
        {
            if (!chars[i].isAlive())
            {
                rv++;
            }
        }
        return rv;
    }

    public void setBAllowHeadLook(bool b)
    {
        ca.setBAllowHeadLook(b);
    }

    /// <summary>
    /// Called on every respawn, so each spawn starts with a chute parented at the character's
    /// origin. If the manager returns null, the parachute field keeps its previous value.
    /// FixedUpdate detaches the chute on the first grounded step.
    /// </summary>
    public void enableParachute()
    {
        GameObject g=CharactersManager.instance.instantiateChute();
        if (g == null) return;
        g.transform.SetParent(transform, false);
        g.transform.localPosition = Vector3.zero;
        parachute = g;
    }

    /// <summary>
    /// Restores full health and stamina, destroys any held or queued weapon, rebuilds the
    /// controller, reverses ragdoll mode and re-attaches a parachute.
    /// </summary>
    internal void handleRespawn()
    {
        health = 100;
        curSprintTime = maxSprintTime;
        wpState = CharWeaponState.NoWeapon;
        if (curWeapon != null)
        {
            GameObject.Destroy(curWeapon.gameObject);
            curWeapon = null;
        }
        if (nextWeapon != null)
        {
            GameObject.Destroy(nextWeapon.gameObject);
            nextWeapon = null;
        }

        // The replacement controller gets the same height, radius, step offset and center, so only
        // the controller's other state is reset.
        var ch = GetComponent<CharacterController>();

        float height = ch.height;
        float rad = ch.radius;
        float stepOffset = ch.stepOffset;
        Vector3 center = ch.center;

        // DestroyImmediate removes the old component before AddComponent runs, so the object never
        // has two controllers at once.
        DestroyImmediate(ch);

        ch = gameObject.AddComponent<CharacterController>();
        ch.height = height;
        ch.radius = rad;
        ch.stepOffset = stepOffset;
        ch.center = center;
        controller = ch;

        ca = GetComponent<CharacterAnimator>();
        ca.enabled = true;
		var anim=GetComponent<Animator>(); anim.enabled=true;
        controller.enabled = true;


		// Making the bones kinematic again hands the body back to the Animator; this is the
		// reverse of startRagdollMode.
		Rigidbody[] rbs=GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rb in rbs)
        {
            rb.isKinematic = true;
            rb.angularVelocity = Vector3.zero;
            rb.velocity = controller.velocity;
        }

        // Health is already reset above, so onHealthChange shows a full HP bar for the local
        // player.
        enableParachute();
        onHealthChange();
		ca.onRespawn();
    }

    public void refreshMuzzleRef()
    {
        if (curWeapon == null)
        {
            this.curWeaponMuzzle = null;
            return;
        }

        // Weapons without a child named "Muzzle" leave this null; getMuzzleRay then falls back to
        // the weapon's own transform.
        this.curWeaponMuzzle = curWeapon.transform.FindDeepChild("Muzzle");
    }

    internal int getCurWewaponMaxClipCount()
    {
        if (curWeapon == null) return 0;
        return curWeapon.maxClip;
    }

    internal ItemType getCurWeaponItemType()
    {
        if (curWeapon == null) return ItemType.None;
        return curWeapon.itemType;
    }

    /// <summary>
    /// Returns a point above the pivot: 0.75 units when crouched, 1.2 when standing. It is used for
    /// melee reach and range queries.
    /// </summary>
    internal Vector3 getEyes()
    {
        float h;
        if (bCrouch)
        {
            h = 0.75f;
        }
        else
        {
            h = 1.2f;
        }

        return transform.position + Vector3.up * h;
    }

    internal bool isUsingPistol()
    {
        if (curWeapon == null) return false;
        if (curWeapon.weaponClass == WeaponClass.Pistol) return true;

        return false;
    }

    /// <summary>
    /// Runs through Invoke 0.25 s after a punch starts. t is not normalised, so the dot product is
    /// how far ahead the target is: an enemy 1.5 units straight ahead gives 1.5 and is hit, while
    /// one 0.5 ahead gives 0.5 and is skipped. Each target passing both tests takes 5 damage,
    /// subject to applyDamage_offline's teammate and already-dead checks.
    /// </summary>
    void doMeleeDamage()
    {
        for (int i = 0; i < chars.Count; i++)
        {
            Character enemy = chars[i];

            if (enemy == this) continue;

            // Eye points differ only by crouch height, and zeroing y makes both tests horizontal.
            Vector3 t = enemy.getEyes() - getEyes();
            t.y = 0;

            float d = Vector3.Dot(t, transform.forward);

            if (d < 0.7f) continue;

            float m = t.magnitude;
            if (m > 2f) continue;

            enemy.applyDamage_offline(this, 5, ItemType.Fists);
        }
    }

    /// <summary>
    /// Counts team members whether alive or dead; countTeamAlive below skips those with health 0.
    /// </summary>
    internal static int countTeamLiveOrDead(AITeam t)
    {
        int c = 0;
        for (int i = 0; i < chars.Count; i++)
        {
            Character ch = chars[i];

            if (ch.team == t) c++;
        }

        return c;
    }

    internal static int countTeamAlive(AITeam t)
    {
        int c = 0;
        for (int i = 0; i < chars.Count; i++)
        {
            Character ch = chars[i];
            if (!ch.isAlive()) continue;
            if (ch.team == t) c++;
        }

        return c;
    }

    /// <summary>
    /// Sets health to 0 first. If the controller is already disabled (already ragdolled, or seated
    /// in a vehicle), it returns with only that change.
    /// </summary>
    internal void startRagdollMode()
    {
        health = 0;

        var charAnim = GetComponent<CharacterAnimator>();
        // This early return makes repeated calls cheap: FixedUpdate also returns early once the
        // controller is off.
        if (!controller.enabled) return;

        charAnim.enabled = false;
		var anim=GetComponent<Animator>(); anim.enabled=false;
		controller.enabled = false;

        var rbs = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rb in rbs)
        {
            rb.isKinematic = false;
            rb.angularVelocity = Vector3.zero;
            rb.velocity = controller.velocity;
        }

        // Disabling this component stops FixedUpdate, so a dead character no longer moves, fires
        // or takes zone damage until handleRespawn enables things again.
        this.enabled = false;

        if (bLocalPlayer)
        {
            myPC.sendAllItemsDropToServer();
            System_Inventory.singleton.deleteAllIventorySlots();
        }
    }

    /// <summary>
    /// Registers in chars, caches components, then runs handleRespawn, which replaces the
    /// CharacterController and re-caches it.
    /// </summary>
    void Start()
	{
        chars.Add(this);
        ca = GetComponent<CharacterAnimator> ();
        controller = GetComponent<CharacterController>();
        inp = GetComponent<CharacterInput>();

        handleRespawn();

        System_AI.aiMgr.refreshPlayerCounts();

        // Twenty moves of 10 units down, up to 200 in total; the controller stops at the first
        // collider, so the character starts standing on what lies below the spawn point.
        for (int i = 0; i < 20; i++)
        {
            controller.Move(Vector3.up*-10f);
        }
        if (AIManager.aiGameMode == AIGameMode.TeamDeathMatch)
        {
            AIManager.setTeamColors();
        }
    }

    /// <summary>
    /// Returns the first character in chars with a CharacterAI attached, or null if none has one.
    /// </summary>
    internal static Character getFirstAI()
    {
        for (int i = 0; i < Character.chars.Count; i++)
        {
            CharacterAI ai = chars[i].myAI;
            if (ai != null)
            {
                return chars[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Keeps the static list free of destroyed characters so the static queries do not touch them.
    /// </summary>
    void OnDestroy()
    {
        chars.Remove(this); 
    }

    /// <summary>
    /// Invoked 0.5 s after a throw starts. It only hides the grenade model; onThrowAnimDone
    /// destroys it and clears curWeapon.
    /// </summary>
    public void detachAndThrowGrenade()
    {
        Core.DebugLog("Detaching grenade from hand!");

        if (curWeapon != null)
        curWeapon.gameObject.active = false;
    }

    public string getWeaponName()
    {
        if (curWeapon == null)
        {
            return "None";
        }
        else
        {
            return curWeapon.uiName;
        }
    }


    public void onButtonJump()
    {
        bJumpFlag = true;
    }

    public void onButtonAttack()
    {

    }

    /// <summary>
    /// While sprinting, a crouched character can stand up, but a standing one cannot crouch.
    /// </summary>
    public void toggleCrouch()
    {
        if (isSprinting())
        {
            if (!bCrouch) return;
        }

        bCrouch = !bCrouch;
    }

    public bool isAutoReloadEnabled()
    {
        return true;
    }

    public bool isSemiAutoEnabled()
    {
        return false;
    }

    /// <summary>
    /// Takes a pooled shell and launches it from the muzzle ray. The shell lives for 15 s of
    /// timeout.
    /// </summary>
    void ejectShell(Ray r)
    {
        MyShell sh = WeaponManager.Singleton.shellsPooler.getNextShell();
        // Spawns 0.35 units behind the muzzle, back along the ray.
        Vector3 startpos = r.origin - r.direction * 0.35f;
        // The cross product of up and the firing direction points sideways, so the shell is pushed
        // with 110 force sideways plus 110 upward.
        Vector3 ejectDir = Vector3.Cross(transform.up, r.direction);

        sh.transform.forward = r.direction;
        sh.transform.position = startpos;
        sh.transform.localScale = Vector3.one * 1.5f;

        sh.rb.AddForce(ejectDir * 110f + transform.up * 110f);
        sh.rb.angularDrag = 2f;
        sh.rb.drag = 0.1f;
        sh.timeout = 15f;

        Debug.DrawLine(startpos, startpos + ejectDir, Color.blue, 1f);
        sh.gameObject.active = true;
    }

    /// <summary>
    /// Builds the ray in one of four ways: with no muzzle, it uses the weapon's position and right
    /// axis, or the character's forward when unarmed. With a muzzle, it uses the
    /// FixedMuzzlePosition saved pose if one is present, and otherwise the muzzle's position and
    /// right axis.
    /// </summary>
    public Ray getMuzzleRay(Transform muzzle)
    {
        Ray muzzleRay;

        if (muzzle == null) // Default ray for AI
        {
            if (curWeapon == null)
            {
                muzzleRay = new Ray(transform.position, transform.forward); // Derp
            }
            else
            {
                // Use weapon's origin & direction
                muzzleRay = new Ray(curWeapon.transform.position, curWeapon.transform.right);
            }
        }
        else
        {
            var fmp = muzzle.GetComponent<FixedMuzzlePosition>();

            if (fmp == null)
            {
                muzzleRay = new Ray(muzzle.position, muzzle.right); // Derp
            }
            else
            {
                muzzleRay = new Ray(fmp.savedPosition, fmp.savedRight);
            }
        }

        return muzzleRay;
    }

    internal bool isAlive()
    {
        if (this.health>0) 
            return true;

        return false;
    }

    /// <summary>
    /// Squared camera distance; callers compare it with 20f*20f = 400, so effects play only within
    /// 20 units of the main camera.
    /// </summary>
    static float getCamDistToPointSQUARED(Vector3 p)
    {
        Vector3 t = Camera.main.transform.position - p;
        float m = t.sqrMagnitude;
        return m;
    }

    /// <summary>
    /// Runs in this order: semi-auto gate, local ammo use, cooldown, rays, shell, hit raycast,
    /// muzzle flash, sound and AI notification. Only the local player spends inventory ammo here,
    /// and a local player whose active slot is not found fires without spending any.
    /// </summary>
    private void doFiring()
    {
        if (curWeapon.bSemiAuto && isSemiAutoEnabled())
        {
            if (attackChangeCounter == lastAttackChangeCount)
            {
                return;
            }
        }

        // The active slot's count is the loaded clip; the reserve ammo is a separate inventory
        // item that ReloadFillClip draws from.
        SlotType activeSlotType; InventorySlot iSlot;
        if (bLocalPlayer)
        {
            activeSlotType = System_Characters.getActiveSlotType();
            iSlot = System_Inventory.singleton.getInventorySlotOfSlotType(activeSlotType);

            if (iSlot != null)
            {
                // An empty clip plays a dry-fire sound and may request a reload. It returns before
                // the cooldown is set, so this repeats on each physics step while attack is held.
                if (iSlot.count == 0)
                {
                    if (isAutoReloadEnabled())
                        myPC.requestReload();

                    // Dry fire!
                    chrAudio.OnDryFireShoot(true, getCurWeaponItemType(), curWeapon);
                    return;
                }
                else
                {
                    iSlot.count--;
                    System_Inventory.singleton.onInventoryModified();
                }
            }

            System_Characters.Trigger_OnLocalPlayerFire(activeSlotType);
        }

        // Cooldown starts here, so only shots that passed the ammo check are rate-limited.
        this.timeUntilNextAttack = curWeapon.fireRate;

        Ray muzzleRay = getMuzzleRay(this.curWeaponMuzzle),
            shootingRay;

        if (myPC != null && bLocalPlayer) // Local Player
        {
            // The local player aims through the screen centre, so hits follow the crosshair; the
            // shell and flash still come from the muzzle ray.
            shootingRay = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0.5f));
        }
        else // AI shooting
        {
            shootingRay = muzzleRay;
        }

        // Shell ejection is skipped when the muzzle is 20 or more units from the camera.
        if (getCamDistToPointSQUARED(muzzleRay.origin)<20f*20f)
        {
            ejectShell(muzzleRay);
        }

        int dmg = curWeapon.damage;
        RaycastHit hitInfo;

        // Only colliders on the "Default" and "Character" layers named in maskStr can stop a
        // bullet, and the range is 9999 units.
        int layerMask = LayerMask.GetMask(maskStr);

        if (Physics.Raycast(shootingRay, out hitInfo, 9999f, layerMask))
        {
            // GetComponentInParent finds the Character owning the hit bone or collider. A result
            // equal to this is a self-hit and is ignored; null means scenery, which gets a
            // bullet-hit effect.
            Character oh = hitInfo.collider.gameObject.GetComponentInParent<Character>();


            // Need to also check self, because we dont want to damage ourselves
            if (oh != this)
            {
                // If hit a player...
                if (oh != null)
                {
                    // offline mode is when i play VS bots
                    if (NetGame.state == NetGameState.Disconnected)
                    {
                        // Offline, damage is applied here, and a kill is counted only when this
                        // shot took the target from alive to dead.
                        if (oh.applyDamage_offline(this, dmg, getCurWeaponItemType()))
                        {
                            kills++;
                            System_AI.aiMgr.refreshPlayerCounts();
                        }
                    }
                    else
                    {
                        // Online, the hit is passed to NetGame with the damage, and no kill or
                        // health change happens locally here.
                        NetGame.Singleton.onCharacterHitCharacter(this, oh, dmg);
                    }

                    if (getCamDistToPointSQUARED(hitInfo.point) < 20f * 20f)
                    {
                        WeaponManager.Singleton.stream_blood.StreamParticleAt(hitInfo.point, Quaternion.LookRotation(hitInfo.normal));
                    }
                }
                else
                {
                    if (getCamDistToPointSQUARED(hitInfo.point) < 20f * 20f)
                    {
                        WeaponManager.Singleton.doFX_BulletHit(hitInfo.point, hitInfo.normal, false);
                    }
                }
            }
        }

        // A HideAfterTime is added once and reused; each shot shows the muzzle object for 0.25 s.
        if (curWeaponMuzzle != null)
        {
            var hat = curWeaponMuzzle.GetComponent<HideAfterTime>();
            if (hat == null)
            {
                hat = curWeaponMuzzle.gameObject.AddComponent<HideAfterTime>();
            }
            hat.timeToHide = 0.25f;
            curWeaponMuzzle.gameObject.active = true;
        }

        // Recording the counter after each shot is what makes the semi-auto gate at the top wait
        // for a release.
        lastAttackChangeCount = attackChangeCounter;

        chrAudio.OnShoot(true, curWeapon.itemType, curWeapon);

        if (System_AI.aiMgr != null)
        {
            // Regardless online or offline, AI should process sound based on own client
            System_AI.aiMgr.OnCharacterShoot(this, shootingRay, curWeapon);
        }
    }

    /// <summary>
    /// Returns true only on the hit that takes health from above 0 to 0 or less. For example, at 3
    /// HP a 5-damage hit gives -2, which is clamped to 0 and returns true; later hits return false
    /// at the dead check. A null attacker means zone damage. In TeamDeathMatch, hits from teammates
    /// return false with no damage.
    /// </summary>
    public bool applyDamage_offline(Character oh, int dmg, ItemType atkWpn)
    {
        if (AIManager.aiGameMode == AIGameMode.TeamDeathMatch && oh != null && oh.team == this.team)
        {
            return false;
        }

        if (health <= 0)
        {
            return false;
        }



        // No range check: a negative dmg would heal past 100 here.
        health -= dmg;



        if (bLocalPlayer)
        {
            // Go thru color fx
            if (oh != null)
            {
                System_Characters.Trigger_OnLocalPlayerDamage(oh.transform.position, DamageSource.Character);
            }
            else
            {
                System_Characters.Trigger_OnLocalPlayerDamage(Vector3.zero, DamageSource.Zone);
            }
        }

        if (health <= 0)
        {
            health = 0;
            // Health is already 0, so this character is not included in countAlives.
            this.rank = Character.countAlives();

            // Detatch from AI
            if (myAI != null)
            {
                myAI.onCharacterDeath();
            }

            if (NetGame.state == NetGameState.Disconnected)
            {
                string myName = this.getNickName();
                string his = oh == null ? "Zone" : oh.getNickName();

                System_Characters.Trigger_OnPlayerDeath(myName, his, atkWpn);
            }

            System_AI.aiMgr.refreshPlayerCounts();

			
			
            // The killing path returns here, so the health-bar update below runs only for hits
            // that leave the character alive.
            if(myPC!=null) myPC.onPlayerDeath();

            return true;
        }
        {
            // Went thru health hud code here
            onHealthChange();
        }

        return false;
    }

    /// <summary>
    /// Local player name comes from saved data under "playername", bots use their AI nickname, and
    /// anything else gets a fixed fallback.
    /// </summary>
    public string getNickName()
    {
        if (bLocalPlayer)
        {
            return System_SimplyData.GetString("playername");
        }
        else
        {
            if (myAI != null)
            {
                return myAI.nickName;
            }
            else
            {
                return "UnnamedPlayer";
            }
        }
    }

    /// <summary>
    /// Reports None while in the air unless bForced is set. A 2-unit downward ray against layer 0
    /// maps a "Terrain" or "Road" tag to that type, and anything else (or no hit) to Default.
    /// </summary>
    public CharacterAudio.GroundType detectGroundType(bool bForced)
    {
        if (!bForced && isInAir()) return CharacterAudio.GroundType.None;

        Ray r = new Ray(transform.position, -Vector3.up);

        RaycastHit h;

        // Layer mask 1 limits this ray to layer 0 only.
        if (Physics.Raycast(r, out h, 2f, 1))
        {
            var go = h.collider.gameObject;
            if (go.CompareTag("Terrain"))
            {
                return CharacterAudio.GroundType.Terrain;
            }
            else if (go.CompareTag("Road"))
            {
                return CharacterAudio.GroundType.Road;
            }
            else return CharacterAudio.GroundType.Default;

        }
        else
        {
            return CharacterAudio.GroundType.Default;
        }
    }

    /// <summary>
    /// Attack edge tracking runs before the controller check, so the release counter stays correct
    /// while seated in a vehicle.
    /// </summary>
    void FixedUpdate()
	{
        if (this.inp.bAttack != this.bPrevBAttack)
        {
            if (!this.inp.bAttack)
            {
                attackChangeCounter++;
            }
            this.bPrevBAttack = this.inp.bAttack;
        }

        // Disabled controller means ragdolled or in a vehicle; nothing below runs then.
        if (!controller.enabled) return;

        // Offline, standing outside an existing game zone deals 1 damage each time more than 0.5 s
        // has built up, about 2 HP per second, so full health lasts roughly 50 s. In FixedUpdate,
        // Time.deltaTime returns the fixed step.
        if (NetGame.state == NetGameState.Disconnected &&
            System_GameZone.gameZone != null &&
            !System_GameZone.isWithinGameZone(transform.position))
        {
            timeSinceLastZoneDamage += Time.deltaTime;
            if (timeSinceLastZoneDamage > 0.5f)
            {
                applyDamage_offline(null, 1, ItemType.Zone);
                timeSinceLastZoneDamage = 0;
            }
        }


        // Ground type is sampled before the death check so footstep and landing audio below use
        // this step's surface.
        groundType=detectGroundType(false);

		// Death is detected here rather than in applyDamage_offline, so damage dealt elsewhere
		// (for example over the network) also leads to ragdoll on the next step.
		if (health <= 0) // Death Ragdoll
        {
            startRagdollMode();

            return;
		}
		
		// The cooldown goes negative after one step past zero, which still satisfies the <= 0 test
		// for firing.
		if (timeUntilNextAttack>=0)
		{
			timeUntilNextAttack -= Time.fixedDeltaTime;
		}
			
		if (curWeapon != null) // If it has weapon
        {
			if (this.inp.bAttack) // if player wants to attack	
            {
				if (!isSprinting()) // .. and not sprinting
                {
					if (timeUntilNextAttack <= 0) // ... and not attack too soon
                    {
						if (wpState == CharWeaponState.Idle) // .. and not raising the weapon
                        {
							// Switching to ThrowGrenade leaves Idle, so holding attack does not
							// start a second throw before onThrowAnimDone.
							if (curWeapon.weaponClass == WeaponClass.Grenade)
                            {
                                wpState = CharWeaponState.ThrowGrenade;
								Invoke("detachAndThrowGrenade", 0.5f);
							}
                            else
                            {
								doFiring();
							}
						}
					}
				}
			}
		}
        else
        {
            //  no weapon
            if (this.inp.bAttack)
            {
                // Only from NoWeapon; the punch state returns to NoWeapon through the melee
                // animation callbacks, which blocks overlapping punches.
                if (this.wpState == CharWeaponState.NoWeapon)
                {
                    Invoke("doMeleeDamage", 0.25f);
                    // The counter rises on each release, so consecutive clicks alternate between
                    // the normal and mirrored punch.
                    if (attackChangeCounter % 2 == 0)
                        wpState = CharWeaponState.Melee;
                    else
                        wpState = CharWeaponState.MeleeMirrored;

                }
            }


        }

        // Debug overlay for the character that has a PlayerCharacter; it is rebuilt every physics
        // step.
        if (DebugText.Singleton != null && myPC!=null)
        {
            var txt = DebugText.Singleton.txt;

            txt.text = "1. No weapon" + Environment.NewLine +
                "2. Rifle" + Environment.NewLine +
                "3. WP_Pistol" + Environment.NewLine +
                "4. Grenade"+ Environment.NewLine +
                "O - switch character" + Environment.NewLine +
                "LMB - fire" + Environment.NewLine +
                "RMB - aim TPS" + Environment.NewLine +
                "Q - aim FPS" + Environment.NewLine +
                "Shift - sprint (doesnt work while switching weapon)" + Environment.NewLine +
                "Weapon: "+getWeaponName()+Environment.NewLine+
                "Weapon state: "+wpState.ToString();

            if (NetGame.Singleton != null && NetGame.state == NetGameState.Playing)
            {
                txt.text = txt.text + Environment.NewLine + "Time since last server packet: " + NetGame.Singleton.timeSinceLastServerPacket + "s" + Environment.NewLine;
            }
        }
    
		// A landing sound plays only after more than 0.2 s airborne.
		if (controller.isGrounded)
        {
			// At this point bOnGround from the previous step is false, so an unforced
			// detectGroundType would return None; forcing it reads the real surface.
			if (timeSinceInAir > 0.20f)
            {
				// just landed
				groundType = detectGroundType(true);
				chrAudio.OnPlayerLanded(this.bLocalPlayer, this.groundType);
			}
			timeSinceInAir=0f;
		}
        else
        {
			timeSinceInAir+=Time.fixedDeltaTime;
		}
		// Sets bOnGround from the time spent airborne; see minNotOnGroundTime above.
		this.bOnGround = this.timeSinceInAir < minNotOnGroundTime;
		float walkSoundIntensity = 0f;
		// Horizontal movement and jumps are taken only while grounded; in the air, moveDirection
		// keeps its last horizontal value, so momentum carries through a jump.
		if (controller.isGrounded)
        {
            if (parachute)
            {
                Core.DebugLog("Detaching chute!");
                parachute.transform.SetParent(null);
                parachute.AddComponent<ParachuteFallWithoutPlayer>();
                parachute = null;
            }

            // Input is in local space (x = strafe, z = forward) and is turned into world space by
            // the character's current rotation.
            moveDirectionXZ = new Vector3(this.inp.sideMove, 0, this.inp.forwardMove);
			moveDirectionXZ = transform.TransformDirection(moveDirectionXZ);
			// walkSoundIntensity is both the footstep loudness and the speed multiplier. Running
			// forward gives 4 and crouching halves it to 2. Full strafe gives a factor of 0.65, so
			// running sideways gives 2.6, and aiming while crouched and strafing gives 2/2*0.65 =
			// 0.65.
			if (!this.isSprinting())
            {
				if (Mathf.Abs(this.inp.sideMove) < 0.01f && Mathf.Abs(this.inp.forwardMove) < 0.01f)
                {
                    walkSoundIntensity = 0f;
				}
                else
                {
					if (this.isAiming())
                    {
                        walkSoundIntensity = walkSpeed;
					} else
                    {
                        walkSoundIntensity = runSpeed;
					}
				}
				
				if (this.bCrouch)
                {
					walkSoundIntensity /= 2;
				}
				// strafe slowdown
				float str = Mathf.Lerp(1,0.65f, Mathf.Clamp(Mathf.Abs(this.inp.sideMove),0, 1));
				
				// The strafe factor goes from 1 with no side input to 0.65 at full side input.
				walkSoundIntensity*=str;
				
				// Regeneration and the lockout countdown run only on grounded, non-sprinting
				// steps.
				this.curSprintTime+=Time.fixedDeltaTime*0.75f;
				if (curSprintTime>maxSprintTime)
				{
					this.curSprintTime=maxSprintTime;
				}
				if (this.forcedNoSprintTime>0)
				{
					this.forcedNoSprintTime-=Time.fixedDeltaTime;
				}
				
			}
            else
            {
				// As soon as the lockout is set, isSprinting returns false on the next step, so
				// the character drops back to normal speed.
				this.curSprintTime-=Time.fixedDeltaTime;
				if (this.curSprintTime< 2*this.minSprintTimeToStartSprint)
				{
					this.forcedNoSprintTime = 3;	
				}
				walkSoundIntensity=sprintSpeed;
			}

            // The bar shows stamina as a fraction of the maximum, for example 5/10 = 0.5.
            if (bLocalPlayer)
            {
                float ff = curSprintTime / maxSprintTime;
                System_HUD.singleton.UpdateStaminaBar(ff);
            }
			
			// The world-space input direction is multiplied by the chosen speed.
			moveDirectionXZ *= walkSoundIntensity;
			
			// y is reset to 0 here on every grounded step, so vertical speed does not build up
			// while standing.
			moveDirection=moveDirectionXZ;
			// Jumping sets vertical speed to jumpSpeed; gravity then takes it back down.
			if (bJumpFlag)
            {

				chrAudio.OnJump(this.bLocalPlayer);
				moveDirection.y=jumpSpeed;
				this.timeSinceJump=0;
			}
		}
		
        timeSinceJump+=Time.fixedDeltaTime;

        // Normal movement: yaw follows input directly and gravity is doubled.
        if (parachute == null)
        {

            angles.y = this.inp.yaw;
            transform.eulerAngles = angles;

            // On the ground, this and the extra pull below together give 240 × dt downward speed
            // each step. With a 0.02 s step that is 4.8 units/s, which keeps the controller
            // pressed onto slopes.
            moveDirection.y -= gravity * Time.fixedDeltaTime * 2f;

            // The extra pull is skipped for 0.2 s after a jump so it does not cancel the take-off
            // speed.
            if (timeSinceInAir < 0.1f && timeSinceJump > 0.2f)
            {

                moveDirection.y -= gravity * Time.fixedDeltaTime * 10f;
            }
        }
        else // failed parachute mechanics
        {
            // Side input turns the character at 45 degrees per second.
            float yawRotateSpeed = 45;

            angles.y += inp.sideMove * Time.fixedDeltaTime * yawRotateSpeed;
            transform.eulerAngles = angles;

            // Forward input steers horizontal speed toward 2 units/s along the facing direction,
            // blending by a factor of dt each step.
            Vector3 lr = transform.forward * inp.forwardMove * 2;

            moveDirection.x = Mathf.Lerp(moveDirection.x, lr.x, 1f * Time.fixedDeltaTime);
            moveDirection.z = Mathf.Lerp(moveDirection.z, lr.z, 1f * Time.fixedDeltaTime);
            // Gravity is not applied under the chute; fall speed only grows by 0.5 units/s every
            // second.
            moveDirection.y -= 0.5f * Time.deltaTime;
        }

        // A single Move per step, scaled by the fixed step so moveDirection is in units per
        // second.
        controller.Move(moveDirection * Time.fixedDeltaTime);

        chrAudio.OnPlayerWalking(this.bLocalPlayer, this.groundType, walkSoundIntensity);

        // Run on both local player and network
        if (System_AI.aiMgr != null)
        {
            // AI hearing gets at most one walking event per second, and only when the intensity is
            // above 0.1.
            if (timeUntilNextWalkEvent <= 0f)
            {
                if (Mathf.Abs(walkSoundIntensity) > 0.1f)
                {
                    System_AI.aiMgr.OnCharacterWalking(this, groundType, walkSoundIntensity);
                    timeUntilNextWalkEvent = INTERVAL_BETWEEN_AI_WALK_SOUND_EVENTS;
                }
            }
            else
            {
                timeUntilNextWalkEvent -= Time.deltaTime;
            }
        }

        // Cleared unconditionally so a jump press is never held over to a later landing.
        bJumpFlag=false;
	}

    /// <summary>
    /// Both punch callbacks return to NoWeapon only from a melee state, so a late callback cannot
    /// override a weapon state set meanwhile.
    /// </summary>
    private void onAnyMeleePunchFinished()
    {
        if (this.wpState == CharWeaponState.MeleeMirrored || this.wpState == CharWeaponState.Melee)
        {
            this.wpState = CharWeaponState.NoWeapon;
        }
    }
    internal void onMeleePunchMirroredFinished()
    {
        onAnyMeleePunchFinished();
    }

    internal void onMeleePunchFinished()
    {
        onAnyMeleePunchFinished();
    }

    public bool isWithinGameZone()
    {
        return System_GameZone.isWithinGameZone(transform.position);
    }

    /// <summary>
    /// Caps at maxSprintTime but has no floor, so a negative val can push stamina below zero.
    /// </summary>
    internal void addStamina(int val)
    {
        curSprintTime += val;
        if (curSprintTime > maxSprintTime)
        {
            curSprintTime = maxSprintTime;
        }
    }

    /// <summary>
    /// Caps at 100 and refreshes the HP bar.
    /// </summary>
    internal void addHealth(int val)
    {
        health += val;
        if (health > 100) health = 100;
        onHealthChange();
    }

    internal void onWeaponReloadFinished()
    {
        if (wpState == CharWeaponState.Reload)
            wpState = CharWeaponState.Idle;
    }

    /// <summary>
    /// Prefers removing a pending weapon: if one is queued, curWeapon stays held, and a Raise in
    /// progress falls back to NoWeapon.
    /// </summary>
    internal void immediatelyRemoveNextOrCurWeapon()
    {
        if (nextWeapon != null)
        {
            GameObject.Destroy(nextWeapon.gameObject);
            if (wpState == CharWeaponState.Raise) wpState = CharWeaponState.NoWeapon;
            nextWeapon = null;
        }
        else if (curWeapon != null)
        {
            GameObject.Destroy(curWeapon.gameObject);
            curWeapon = null;
            wpState = CharWeaponState.NoWeapon;
        }

        refreshMuzzleRef();
    }

    /// <summary>
    /// Converts health to a 0..1 fraction for the local player's HP bar; other characters are
    /// ignored.
    /// </summary>
    internal void onHealthChange()
    {
        if (bLocalPlayer)
        {
            float f = health / 100f;
            if (System_HUD.singleton != null)
            {
                System_HUD.singleton.UpdateHpBar(f);
            }
        }
    }

    internal void removeCurrentWeapon()
    {
        if (curWeapon == null) return;

        GameObject.Destroy(curWeapon.gameObject);
        curWeapon = null;
        wpState = CharWeaponState.NoWeapon;

        refreshMuzzleRef();
    }

    /// <summary>
    /// Returns -1 for characters without a NetPlayer, for example offline bots.
    /// </summary>
    internal int getNetClientId()
    {
        var np = GetComponent<NetPlayer>();
        if (np == null) return -1;
        
        return np.playerID;
    }

    /// <summary>
    /// Sprinting needs the sprint input, an Idle or NoWeapon state and, with the limit enabled, no
    /// lockout and more than 0.5 s of stamina.
    /// </summary>
    internal bool isSprinting()
    {
        if (inp == null) return false;
        // If not pushing key, of course
        if (!inp.bSprint) return false;

        // Weapon must be hidden (or switching, so that you cant cheat and switch weapon to avoid retract sprint anim)
        if (wpState != CharWeaponState.Idle && wpState!=CharWeaponState.NoWeapon) return false;

        if (bSprintLimitEnabled)
        {
            if (forcedNoSprintTime > 0f) return false;
            if (curSprintTime <= minSprintTimeToStartSprint) return false;
        }

        return true;
    }











    /// <summary>
    /// Invoked 1 s after startReload, and only for the living local player. It moves reserve ammo
    /// of the weapon's ammo type into the active slot's clip.
    /// </summary>
    private void ReloadFillClip()
    {
		// Offline version

		if (!bLocalPlayer) return;
		
        if (curWeapon == null) return;

        if (!isAlive()) return;

        Core.DebugLog("Character::startReload: ReloadFillClip called");

        SlotType actType = System_Characters.getActiveSlotType();
        InventorySlot thisIS = System_Inventory.singleton.getInventorySlotOfSlotType(actType);
        ItemType wpNeededAmmo = curWeapon.ammoType;

        // Shortfall example: maxClip 30 with 12 loaded needs 18.
        int notFull = curWeapon.maxClip - thisIS.count;

        Core.DebugLog("ReloadfillClip: MaxClip is " + curWeapon.maxClip + ", cur is " + thisIS.count + ", so i need to get " + notFull + " bullets");



        int currentAmmo = System_Inventory.singleton.getItemCount(wpNeededAmmo); ;
        int neede = notFull;
        
        // Loads the smaller of reserve and shortfall: 10 in reserve loads 10, and 50 in reserve
        // loads 18.
        int howToDeplete = currentAmmo <= neede ? currentAmmo : neede;

        Core.DebugLog("Player has " + currentAmmo + " rounds, so I will load " + howToDeplete);

        if (!System_Inventory.singleton.takeFunds(wpNeededAmmo, howToDeplete))
        {
            Core.DebugLog("startReload: somehow takeFunds failed?!");
            return;
        }
        else
        {
            thisIS.count += howToDeplete;

            System_Characters.Trigger_OnLocalPlayerChangedActiveWeapon(actType);

            System_Inventory.singleton.onInventoryModified();
        }
    }

    /// <summary>
    /// Entering Reload blocks firing (which needs Idle) and sprinting; a second call while
    /// reloading is ignored. wpState goes back to Idle only through onWeaponReloadFinished.
    /// </summary>
    internal void startReload()
    {

        if (curWeapon == null)
        {
            Core.DebugLog("Character::startReload: can't start reload because weapon is null");
            return;
        }

        if (wpState == CharWeaponState.Reload)
        {
            Core.DebugLog("Character::startReload: alreaedy reloading");
            return;
        }

        // The state is set before scheduling so that a repeated request during the 1 s delay hits
        // the "already reloading" check.
        wpState = CharWeaponState.Reload;

        Invoke("ReloadFillClip", 1f);

        chrAudio.OnReload(bLocalPlayer, curWeapon.itemType, curWeapon);
    }

    internal int getCurWeaponID()
    {
        if (curWeapon == null)
        {
            return -1;
        }
        else
        {
            return curWeapon.weaponId;
        }
    }

    internal int getNextWeaponID()
    {
        if (nextWeapon == null)
        {
            return -1;
        }
        else
        {
            return nextWeapon.weaponId;
        }
    }

    /// <summary>
    /// Parents the weapon to the right-hand bone, keeping its local transform, then applies
    /// per-model offsets chosen by uiName. If the bone is missing, the weapon stays where it is but
    /// still gets the offsets and is activated.
    /// </summary>
    public void attachWeapon(Weapon w)
    {
        if (w == null) return;

        // Finds the hand bone by its exact name; a rig without it leaves the weapon unparented.
        Transform t = transform.FindDeepChild("bb_male_RightHand");

        if (t != null)
        {
            w.transform.SetParent(t.transform, false);
        }

        // weapon model scaling and position correction
        switch (w.weaponClass)
        {
            // Rifles other than M249 and G36 get the last branch's values.
            case WeaponClass.Rifle:
                if (w.uiName.CompareTo("M249") == 0)
                {
                    w.transform.localPosition = new Vector3(-8.5f, 5.3f, 6.4f);
                    w.transform.localEulerAngles = new Vector3(-11.547f, 82.383f, 94.59701f);
                    w.transform.localScale = Vector3.one * 110f;
                }
                else if (w.uiName.CompareTo("G36") == 0)
                {
                    w.transform.localPosition = new Vector3(0.1f, -20.6f, 2.5f);
                    w.transform.localEulerAngles = new Vector3(5.873f, -6.262f, -352.078f);
                    w.transform.localScale = Vector3.one * 85f;
                }
                else // AK47
                {
                    w.transform.localPosition = new Vector3(0.3f, -22.1f, -2.7f);
                    w.transform.localEulerAngles = new Vector3(-79.452f, -53.359f, -131.68f);
                    w.transform.localScale = Vector3.one * 0.45f / 0.009331432f;
                }
                break;

            case WeaponClass.Pistol:


                if (w.uiName.CompareTo("Makarov") == 0)
                {
                    w.transform.localScale = Vector3.one * 3f;
                    w.transform.localEulerAngles = new Vector3(-109.767f, -205.584f, 28.20699f);
                    w.transform.localPosition = new Vector3(-2.73f, -17.67f, -1.76f);
                }
                else
                {
                    w.transform.localPosition = new Vector3(-3.111449f, -11.62661f, 1.178442f);
                    w.transform.localEulerAngles = new Vector3(106.227f, -42.125f, -47.48199f);
                    w.transform.localScale = Vector3.one * 120f;
                }
                break;

            case WeaponClass.Grenade:
                w.transform.localScale = Vector3.one * 2f;
                w.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

                break;
        }

        w.transform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Any queued weapon or a Raise or Lower in progress counts as switching; testWeapon and
    /// testWeapon_none refuse to start a new change then.
    /// </summary>
    public bool isSwitchingWeapon()
    {
        if (null != nextWeapon) return true;
        if (wpState == CharWeaponState.Raise) return true;
        if (wpState == CharWeaponState.Lower) return true;
        return false;
    }

    /// <summary>
    /// Immediately sets the weapon with no delay, use it for when a player joins and equips another player
    /// </summary>
    /// <param name="p"></param>
    public void setWeaponNow(Weapon p)
    {
        // The old weapon is destroyed and the new one is attached and marked Idle at once, with no
        // Invoke delays.
        if (curWeapon != null)
        {
            GameObject.Destroy(curWeapon.gameObject);
        }

        curWeapon = p;

        if (curWeapon != null)
        {
            attachWeapon(curWeapon);
        }

        nextWeapon = null;
        this.wpState = CharWeaponState.Idle;
        refreshMuzzleRef();
    }


    internal bool isParachuting()
    {
        if (this.parachute != null) return true;

        return false;
    }

    /// <summary>
    /// Animation callback at the end of a Lower. It destroys the held weapon, then starts raising
    /// nextWeapon if one is queued, or leaves the character unarmed.
    /// </summary>
    public void onWeaponPutawayFinished()
    {
        if (curWeapon == null) return;

        // Cancels a hide still pending from setNextWeapon, so the timer cannot fire after the
        // weapon is gone.
        CancelInvoke("hideCurWeapon"); // In case we change wps very rapidly


        curWeapon.gameObject.active = false;

        curWeapon.transform.SetParent(null);

        GameObject.Destroy(curWeapon.gameObject);

        curWeapon = null;


        // The raise uses the same 0.8 s scaled delay as setNextWeapon's unarmed case;
        // onWeaponRaiseFinished completes it.
        if (null != nextWeapon)
        {
            Core.DebugLog("onWeaponPutawayFinished: weapon pat away, so raisinh new one");

            wpState = CharWeaponState.Raise;
            this.attachWeapon(nextWeapon);
            Invoke("showNextWeapon", 0.8f / CharacterAnimator.weaponChangeAnimSpeed);
        }
        else
        {
            Core.DebugLog("onWeaponPutawayFinished: weapon pat away, so now player is unarmed");

            wpState = CharWeaponState.NoWeapon;
        }

        refreshMuzzleRef();
    }

    /// <summary>
    /// Only finishes a throw that is in progress, then leaves the character unarmed.
    /// </summary>
    internal void onThrowAnimDone()
    {
        if (wpState != CharWeaponState.ThrowGrenade) return;
        wpState = CharWeaponState.NoWeapon;

        GameObject.Destroy(curWeapon.gameObject);
        curWeapon = null;
    }

    /// <summary>
    /// Completes a Raise by promoting nextWeapon to curWeapon, making it active, returning to Idle
    /// and refreshing the muzzle.
    /// </summary>
    internal void onWeaponRaiseFinished()
    {
        if (wpState != CharWeaponState.Raise) return;
        if (null == nextWeapon) return;

        CancelInvoke("showNextWeapon"); // In case we switch wps very rapidly

        this.curWeapon = this.nextWeapon;
        this.nextWeapon = null;
        curWeapon.gameObject.SetActive(true);
        this.wpState = CharWeaponState.Idle;
        this.refreshMuzzleRef();
    }

    void hideCurWeapon()
    {
        if (this.curWeapon != null)
        {
            this.curWeapon.gameObject.active = false;
        }
    }

    void showNextWeapon()
    {
        if (this.nextWeapon != null)
        {
            this.nextWeapon.gameObject.active = true;
        }
    }

    /// <summary>
    /// It has animation and delay, use it when a player manually switches weapons
    /// if w = null, it just drops the weapon and raises hands
    /// </summary>
    /// <param name="w"></param>
    public void setNextWeapon(Weapon w)
    {
        // With null, it lowers the current weapon and queues nothing, so onWeaponPutawayFinished
        // leaves the character unarmed. From unarmed, it attaches w straight away and raises it.
        // Otherwise it lowers the current weapon, and onWeaponPutawayFinished raises w afterwards.
        // Hide takes 1.5 s and show 0.8 s, both divided by the animation speed.
        if (w == null)
        {
            if (curWeapon == null) return;

            if (wpState != CharWeaponState.Lower)
            {
                Invoke("hideCurWeapon", 1.5f / CharacterAnimator.weaponChangeAnimSpeed);
				this.wpState = CharWeaponState.Lower;
				this.chrAudio.OnHideWeapon(this.bLocalPlayer, this.curWeapon.itemType);
            }
        }
        else
        {
            if (curWeapon == null)
            {
                attachWeapon(w);

                if (wpState != CharWeaponState.Raise)
                {
                    Invoke("showNextWeapon", 0.8f / CharacterAnimator.weaponChangeAnimSpeed);
                    this.wpState = CharWeaponState.Raise;
                    chrAudio.OnHideWeapon(this.bLocalPlayer, w.itemType);
                }
            }
            else
            {
                if (wpState != CharWeaponState.Lower)
                {
                    Invoke("hideCurWeapon", 1.5f / CharacterAnimator.weaponChangeAnimSpeed);

                    this.wpState = CharWeaponState.Lower;
					chrAudio.OnHideWeapon(this.bLocalPlayer, this.curWeapon.itemType);
                }
            }
        }

        // Reached in every case except null while unarmed, which returned above.
        this.nextWeapon = w;
    }

    internal bool isInAir()
    {
        if (bOnGround) return false;

        return true;
    }

    internal bool isCrouched()
    {
        if (bCrouch) return true;
        return false;
    }

    internal bool isAttackHeld()
    {
        if (this.inp.bAttack) return true;
        return false;
    }

    internal bool isAiming()
    {
        if (this.inp.bAim) return true;

        return false;
    }

    /// <summary>
    /// These helpers pass fixed ids to testWeapon; testWeapon_none lowers to unarmed unless already
    /// switching or unarmed.
    /// </summary>
    internal void testWeapon_grenade()
    {
        testWeapon(2);
    }
    internal void testWeapon_mak()
    {
        testWeapon(3);
    }
    internal void testWeapon_ak()
    {
        testWeapon(0);
    }
    internal void testWeapon_pistol()
    {
        testWeapon(1);
    }
    internal void testWeapon_none()
    {
        if (isSwitchingWeapon()) return;
        if (getCurWeaponID() == -1) return;

        setNextWeapon(null);
    }
    /// <summary>
    /// Refuses a change while switching, while parachuting, or when the id is already held;
    /// otherwise it creates the weapon and starts the animated switch.
    /// </summary>
    public void testWeapon(int id)
    {

        if (isSwitchingWeapon()) return;

        if (isParachuting()) return;

        if (getCurWeaponID() == id) return;

        var t = WeaponManager.Singleton.instanceWeaponForId(id);

        this.setNextWeapon(t);
    }

    public void enableAnimationOverride()
    {
        if (ca == null) ca = GetComponent<CharacterAnimator>();
        ca.enableAnimationOverride();
    }

    public void setAnimation(CharacterState an)
    {
        ca.setAnimation(an, false);
    }

    public void setTorsoAnimation(CharacterTorsoState an)
    {
        ca.setTorsoAnimation(an);
    }

    /// <summary>
    /// Seats the character: it leaves any current vehicle first, then disables the controller so
    /// FixedUpdate skips movement, and parents the character to the vehicle at the seat position.
    /// </summary>
    public void warpToVehicle(Vehicle v, int seat)
    {
        if (currentVehicle != null)
            removeFromVehicle();

        currentVehicle = v;
        currentVehicleSeat = seat;

        // The controller must be off before reparenting, or the character would keep colliding and
        // moving on its own inside the vehicle.
        controller.enabled = false;
        transform.SetParent(v.transform);
        transform.localPosition = v.GetSeatLocalPosition(seat);
        // Lowers the seat position by 0.569 units in the vehicle's local space.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 0.569f, transform.localPosition.z);
        transform.localRotation = Quaternion.identity;

        ca.setAnimation(CharacterState.SittingIdle, true);
    }

    /// <summary>
    /// Unparents the character to the vehicle's exit point for its seat and re-enables the
    /// controller, which restarts normal movement.
    /// </summary>
    public void removeFromVehicle()
    {
        if (currentVehicle == null) return;

        transform.SetParent(null);
        transform.position = currentVehicle.GetNearVehiclePositionForSeat(this.currentVehicleSeat);

        currentVehicle = null;
        controller.enabled = true;

        ca.setAnimation(CharacterState.UnarmedIdle, true);
    }

    public bool isInVehicle()
    {
        if (currentVehicle != null) return true;
        return false;
    }

    /// <summary>
    /// Uses eye points and a strict squared comparison: with a radius of 2, a character whose eyes
    /// are 1.9 units away is included and one at exactly 2 is not. Dead characters are included.
    /// </summary>
    public static List<Character> getCharactersInRange(Vector3 pos, float radius)
    {
        float valPow2 = radius * radius;

        List<Character> cs = new List<Character>();

        for (int i = 0; i < Character.chars.Count; i++)
        {
            Character c = Character.chars[i];

            Vector3 dif = c.getEyes() - pos;

            float m = dif.sqrMagnitude;

            if (m < valPow2)
            {
                cs.Add(c);
            }
        }

        return cs;
    }

}
