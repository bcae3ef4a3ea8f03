/*
 * Drives the local player. Update turns look input into camYaw and camPitch and move input into
 * the shared CharacterInput. FixedUpdate places Camera.main either at eye level with a view weapon
 * when scoped, or on a collision-checked orbit behind the character, and it may nudge the angles
 * with aim assist. Weapon switching, pickups, reload checks, death and spectating go through the
 * inventory, weapon manager and HUD singletons. Awake and Start both set Singleton and look up
 * Character and CharacterInput on the same object; Start also reports the spawn to
 * System_Characters.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerCharacter : MonoBehaviour 
{
	public static PlayerCharacter Singleton;

	GameObject camTarget;

	public Character ch;
	public CharacterInput inp;

	/// <summary>
	/// Update clamps camPitch to this range after adding look input; aimTowards only wraps it to
	/// -180..180.
	/// </summary>
	float maxPitch = 88; //how far you can look up
	float minPitch = -88; // how far you can look down

	/// <summary>
	/// The orbit places the camera at sin/cos of camYaw, while the character yaw is set to camYaw +
	/// 180, so the character faces away from the camera.
	/// </summary>
	float camYaw = 180f;
	float camPitch;
	public float camRadius = 2.2f;
	float aim_camRadius = 1f;
	public Vector3 focusOfs = new Vector3(0.4f, 1.6f, 0f);
	Vector3 aim_focusOfs = new Vector3(0.5f, 1.5f, 0f);
	Vector3 camOfs;
	Vector3 camLookAt;

	float crouchCamOfs = -0.5f;

	float slerpSpeed = 0.1f;

	public float lerpSpeedPos = 10f;
	public float lerpSpeedRot = 10f;

	Vector3 dir;

	Weapon viewWeapon;

	//keep track since last fired, for when to draw the crosshair (when the actual weapon starts firing, not just when mouse is down ...)
	float timeSinceAttackReleased = 1000f;

	public float crouchFocusOfsDelta = 1.05f; 

	float smootherInputX;
	float smootherInputY;

	Vector3 halves = new Vector3(0.5f, 0.5f);

	bool lastCrossState;

	public ItemPickup lastPickupHit;

	void Awake()
	{
		Singleton = this;

		inp = GetComponent<CharacterInput>();
		ch = GetComponent<Character>();

		// Helper transform where the camera pose is built before it is copied to Camera.main.
		camTarget = new GameObject("CamTarget");

		if (ch != null)
			ch.myPC = this;
	}

	public void giveStartingItems()
	{
		// The integer overload excludes the upper bound, so r is 0 to 4. Values 0 to 2 give a G36,
		// which is a 3 in 5 chance.
		int r = UnityEngine.Random.RandomRange(0, 5);

		if (r == 0)
			System_Inventory.singleton.addItem(ItemType.WP_G36, 30);
		else if (r == 1)
			System_Inventory.singleton.addItem(ItemType.WP_G36, 30);
		else if (r == 2)
			System_Inventory.singleton.addItem(ItemType.WP_G36, 30);
		else if (r == 3)
			System_Inventory.singleton.addItem(ItemType.WP_Ak47, 30);
		else
			System_Inventory.singleton.addItem(ItemType.WP_HeavyMachineGun, 100);


		// RandomRange(1, 4) yields 1 to 3, so the ammo is 30, 60 or 90 rounds.
		System_Inventory.singleton.addItem(ItemType.Ammo_9mm, 30*UnityEngine.Random.RandomRange(1, 4));
	}

	// Use this for initialization
	void Start () 
	{
		Singleton = this;
		inp = GetComponent<CharacterInput> ();
		ch = GetComponent<Character> ();

		System_Characters.onPlayerSpawn(this);

	}

	public bool isStrafeMode()
	{
		return true;
	}

	/// <summary>
	/// While sprinting, move input is forced to straight ahead. It runs last in Update so it
	/// overrides the axes written there.
	/// </summary>
	void updateSprint()
	{
		if (ch.isSprinting())
		{
			inp.forwardMove = 1f;
			inp.sideMove = 0f;
		}
	}

	public float getCamYaw()
	{
		return camYaw;
	}

	void FixedUpdate () 
	{
		var camera = Camera.main;

		if (ch.enabled == false)
			return;

		// Scoped view puts the camera 1.5 units above the character origin, looking along camYaw +
		// 180.
		if (inp.bAimScope)
		{
			{
				camera.transform.position = transform.position + new Vector3(0,1.5f,0);
				camera.transform.eulerAngles = new Vector3(camPitch, camYaw + 180, 0);
			}

			// The view weapon is created on demand, recreated when the current weapon id changes,
			// and destroyed when there is no current weapon or when the scope is released.
			if (viewWeapon == null)
			{
				if (ch.curWeapon != null)
					viewWeapon = WeaponManager.Singleton.instanceWeaponForId(ch.curWeapon.weaponId);

			}
			else
			{
				//we can run into problems, where we have an item but no curWeapon, so just handle it
				if (ch.curWeapon == null)
				{
					Destroy(viewWeapon.gameObject);
					viewWeapon = null;
				}
				else if (ch.curWeapon.weaponId != viewWeapon.weaponId)
				{
					Destroy(viewWeapon.gameObject);
					viewWeapon = WeaponManager.Singleton.instanceWeaponForId(ch.curWeapon.weaponId);
				}
			}

			if (viewWeapon != null)
			{
				viewWeapon.gameObject.active = true;
				//zoom weapon
				viewWeapon.transform.position = camera.transform.position - camera.transform.up * 0.3f + camera.transform.forward * 0.1f;
				viewWeapon.transform.eulerAngles = new Vector3(-camPitch, camYaw, 0);
			}
		}
		else
		{
			//the poor hostage, it shall no longer be used, after the scope has been toggled off
			if (viewWeapon != null)
			{
				Destroy(viewWeapon.gameObject);
				viewWeapon = null;
			}

			// Aiming uses the closer radius and offset; otherwise the public camRadius and
			// focusOfs apply.
			Vector3 focusOfs = aim_focusOfs;

			float _camRadius = aim_camRadius;

			if (inp.bAim == false)
			{
				focusOfs = this.focusOfs;
				_camRadius = camRadius;
			}

			if (ch.bCrouch)
			{
				// Crouching first scales the height, for example 1.6 * 1.05 = 1.68. The -0.5 world
				// offset below then lowers the look-at point, so an unrotated crouched focus sits
				// at 1.18 above the origin.
				focusOfs.y = focusOfs.y * crouchFocusOfsDelta;
			}

			camLookAt = transform.position + (transform.rotation * focusOfs);

			if (ch.bCrouch)
			{
				camLookAt = camLookAt + (Vector3.up * crouchCamOfs); 
			}

			// With yaw 180, pitch 0 and radius 2.2, x is about 0 and z is -2.2, so the camera sits
			// 2.2 units along -z from the look-at point.
			camOfs.x = Mathf.Sin(camYaw * Mathf.Deg2Rad) * _camRadius;
			camOfs.y = Mathf.Sin(camPitch * Mathf.Deg2Rad) * _camRadius;
			camOfs.z = Mathf.Cos(camYaw * Mathf.Deg2Rad) * _camRadius;

			camOfs = camOfs + camLookAt;

			Vector3 camDir = camOfs - camLookAt;
			camDir.Normalize();

			RaycastHit hit;
			// Only the Default layer blocks the camera. On a hit at distance 2.0, colDist is 0.4,
			// so the camera ends 1.6 units from the look-at point.
			if (Physics.Raycast(camLookAt, camDir, out hit, _camRadius, 1 << LayerMask.NameToLayer("Default")))
			{
				camOfs = hit.point;

				float colDist = hit.distance * 0.2f;

				camOfs = camOfs - (camDir * colDist);
			}

			camTarget.transform.position = camOfs;
			camTarget.transform.LookAt(camLookAt);

			if (camera != null)
			{
				Vector3 diff = (camTarget.transform.position - camera.transform.position);

				float sqrLen =  diff.sqrMagnitude;
				if (sqrLen > 5)
				{

					camera.transform.rotation = camTarget.transform.rotation;
					camera.transform.position = camTarget.transform.position;
				}
				else
				{
					camera.transform.rotation = camTarget.transform.rotation;
					camera.transform.position = camTarget.transform.position;
				}
			}

			// Aim assist runs only when the setting is 1, the player is aiming and not sprinting,
			// and the weapon state is Idle.
			if (System_Settings.singleton.GetAimAssist() == 1 && inp.bAim && ch.isSprinting() == false && ch.wpState == CharWeaponState.Idle)
			{
				updateAutoAim();
			}

			// Passes the final camera angles to the character input, including any aim-assist
			// adjustment.
			inp.pitch = camPitch;
			inp.camYaw = camYaw;
		}
	}


	/// <summary>
	/// Picks the living target, skipping the own team in team deathmatch, whose eyes lie closest to
	/// the camera's forward direction with a clear Default-layer line. The raycast runs only when a
	/// candidate beats the best dot so far.
	/// </summary>
	void updateAutoAim()
	{
		float bestDot = -1;
		Character chosenChar = null;

		Camera camera = Camera.main;

		for (int i = 0; i < Character.chars.Count; i++)
		{
			Character c = Character.chars[i];

			if (c == ch)
				continue;

			if (c.isAlive() == false)
				continue;

			if (AIManager.aiGameMode == AIGameMode.TeamDeathMatch)
			{
				if (c.team == ch.team)
					continue;
			}

			Vector3 eyes = c.getEyes();
			Vector3 dif  = eyes - camera.transform.position;

			Vector3 dir = dif.normalized;

			float dot = Vector3.Dot(dir, camera.transform.forward);
			if (dot > bestDot)
			{
				//line of sight!
				Ray ray = new Ray(camera.transform.position, dir);
				float dist = dif.magnitude;

				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, dist, 1 << LayerMask.NameToLayer("Default")))
				{
					//something blocks the way to the char
				}
				else
				{
					bestDot = dot;
					chosenChar = c;
				}
			}

		}

		// A dot product above 0.8 means the target is within about 36.9 degrees of the view
		// centre.
		if (chosenChar != null && bestDot > 0.8f)
		{
			aimTowards(chosenChar.getEyes(), 45);

		}
	}

	/// <summary>
	/// Compares the horizontal angle (atan2 of x and z) and the vertical angle from straight up
	/// (acos of y) for the view-centre ray and for the target direction. Each angle then moves by
	/// at most speed * deltaTime degrees. In FixedUpdate with a 0.02 step and speed 45, that is 0.9
	/// degrees per step. Returns the remaining total error in degrees.
	/// </summary>
	float aimTowards(Vector3 p, float speed)
	{
		Ray r = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0.5f));
		Vector3 camDir = r.direction;
		camDir.Normalize();

		float cam_horzAngle =  Mathf.Atan2(camDir.x, camDir.z) * Mathf.Rad2Deg;
		float cam_vertAngle = Mathf.Acos(camDir.y) * Mathf.Rad2Deg;

		Vector3 targetDir = p - r.origin;
		targetDir.Normalize();

		float target_horzAngle =  Mathf.Atan2(targetDir.x, targetDir.z) * Mathf.Rad2Deg;
		float target_vertAngle = Mathf.Acos(targetDir.y) * Mathf.Rad2Deg;

		float hoDist = target_horzAngle - cam_horzAngle;
		float veDist = target_vertAngle - cam_vertAngle;

		float speedX = speed * Time.deltaTime;

		camYaw = Mathf.MoveTowardsAngle(camYaw, camYaw + hoDist, speedX);
		camPitch = Mathf.MoveTowardsAngle(camPitch, camPitch + veDist, speedX);

		// Keeps pitch within -180..180 after MoveTowardsAngle.
		if (camPitch > 180)
		{
			camPitch -= 360;
		}
		else if (camPitch < -180)
		{
			camPitch += 360;
		}

		return Mathf.Abs(hoDist) + Mathf.Abs(veDist);
	}


	/// <summary>
	/// Copies every inventory slot's type and count into an array of the same length. The array is
	/// sent only when a NetGame instance exists.
	/// </summary>
	internal void sendAllItemsDropToServer()
	{
		List<InventorySlot> items = System_Inventory.singleton.slots;

		ItemOnList[] list = new ItemOnList[items.Count];


		for (int i = 0; i < list.Length; i++)
		{
			list[i].count = items[i].count;
			list[i].type = items[i].type;
		}

		if (NetGame.Singleton != null)
		{
			//dead, needs to drop all items
			NetGame.Singleton.onLocalPlayerDeathDropItems(list);
		}
	}

	/// <summary>
	/// Reuses or adds a SpectatorCamera on the main camera and clears the action flags so the
	/// character stops. It hands over the same input object, disables interaction, raises the
	/// spectator event and switches the HUD.
	/// </summary>
	internal void startSpectator()
	{
		Camera camera = Camera.main;

		var sC = camera.GetComponent<SpectatorCamera>();

		if (sC == null)
		{
			sC = camera.gameObject.AddComponent<SpectatorCamera>();	
		}

		inp.bAim = false;
		inp.bSprint = false;
		inp.bAimScope = false;
		inp.bAttack = false;

		sC.enabled = true;
		sC.inp = this.inp;

		System_Interaction.singleton.SetActive(false);

		System_Characters.Trigger_OnLocalPlayerBecameSpectator();

		System_HUD.singleton.uiHud.SetSpecMode(true);
	}

	internal void onActiveItemChange(ItemType activeItemType)
	{

		// A result of -1 means the item has no weapon. For ItemType.None this is expected and is
		// not logged.
		int wpId = WeaponManager.Singleton.getIndexForitemType(activeItemType);

		if (wpId == -1 && activeItemType != ItemType.None)
		{
			Core.DebugLog("onActiveItemChange: item " + activeItemType + " has no sccritped weapon?");
		}

		// Nothing to do when the requested weapon is already the current one, unless a switch away
		// is pending: then bare hands drop it, and a held weapon is raised again below.
		if (wpId == ch.getCurWeaponID())
		{
			if (ch.nextWeapon == null)
				return;
			if (wpId == -1)
			{
				ch.immediatelyRemoveNextOrCurWeapon();
				return;
			}
		}

		// With no switch pending, the new weapon is queued. Otherwise the pending instance is
		// replaced unless it already has the requested item type.
		if (ch.nextWeapon == null)
		{
			ch.setNextWeapon(WeaponManager.Singleton.instanceWeaponForId(wpId));
		}
		else
		{
			//nextWeapon is something, just leave it
			if (ch.nextWeapon.itemType == activeItemType)
				return;

			// Destroys the pending instance first so that it does not linger once a new one is
			// queued.
			Destroy(ch.nextWeapon.gameObject);

			ch.setNextWeapon(WeaponManager.Singleton.instanceWeaponForId(wpId));
		}
	}

	public void onButtonJump()
	{
		ch.onButtonJump();
	}

	public void toggleCrouch()
	{
		ch.toggleCrouch();
	}

	public void toggleAim()
	{
		inp.bAim = !inp.bAim;
	}

	// Update is called once per frame
	void Update () 
	{
		if (System_InputController.singleton == null)
			return;

		// Counts the seconds since the attack button was last held; it resets to 0 every frame the
		// button is down.
		if(inp.bAttack)
			timeSinceAttackReleased = 0;
		else
			timeSinceAttackReleased += Time.deltaTime;

		// The crosshair shows only while the weapon state is Idle. The HUD is called only when
		// that state changes.
		bool crossState = true && ch.wpState == CharWeaponState.Idle;
		if (crossState != lastCrossState)
		{
			lastCrossState = crossState;
			System_HUD.singleton.ToggleCrosshair(crossState);
		}

		/* disable player input when inventory is in use, server is chatting, etc */
		if (System_InputController.singleton != null && System_InputController.singleton.isAnyGUIBlockingInput())
		{
			// While a GUI blocks input, movement is zeroed and attack and sprint are cleared, so
			// the character stops; the look input is skipped too.
			inp.forwardMove = 0;
			inp.sideMove = 0;

			inp.bAttack = false;
			inp.bSprint = false;
			return;
		}

		if (ch.enabled == false)
			return;


		smootherInputX = System_InputController.lookX.value;
		// Y is negated so that positive lookY lowers camPitch, where a positive pitch looks down.
		smootherInputY = -System_InputController.lookY.value;

		float aimSpeedScale;

		if (inp.bAim)
		{
			// Aiming halves the look sensitivity.
			aimSpeedScale = 0.5f;
		}
		else
		{
			aimSpeedScale = 1.0f;
		}

		camYaw += smootherInputX * aimSpeedScale;
		camPitch += smootherInputY * aimSpeedScale;

		if (camPitch > maxPitch) camPitch = maxPitch;
		if (camPitch < minPitch) camPitch = minPitch;


		float minCamRadius = 0.5f;
		// camRadius is public, so it is floored at 0.5 every frame.
		if (camRadius < minCamRadius) camRadius = minCamRadius;

		float x = System_InputController.actionMoveX.value;
		float y = System_InputController.actionMoveY.value;

		// isStrafeMode returns true, so move axes pass straight through and the character yaw
		// follows the camera yaw + 180.
		if (isStrafeMode() || ch.parachute != null)
		{
			inp.forwardMove = (y);
			inp.sideMove = (x);


			inp.yaw = camYaw + 180f;
		}
		else
		{
			inp.forwardMove = 0;
			inp.sideMove = 0;

			dir.x = x;
			dir.z = y;

			if (dir.sqrMagnitude > 0.01f)
			{
				float deg = Mathf.Atan2(dir.x,dir.z) * Mathf.Rad2Deg;

				inp.forwardMove = 1;

				if (Mathf.Abs(inp.forwardMove) > 0.1f)
				{
					inp.yaw = camYaw + 180f + deg;
				}
			}
		}

		updateSprint();
	}

	internal void immediatelyRemoveNextOrCurWeapon()
	{
		ch.immediatelyRemoveNextOrCurWeapon();
	}

	internal void onPlayerDeath()
	{
		// Shows rank + 1, so a rank of 0 is shown as place 1.
		System_GameSummary.singleton.ui_playerSummary.Show(PlayerCharacter.Singleton.ch.rank + 1,
                            Character.chars.Count,
                            PlayerCharacter.Singleton.ch.kills,
                            "You were killed!", string.Empty);
	}
    
	public void pickupItem(ItemPickup lastPickupHit)
	{
		if (lastPickupHit == null)
			return;

		// The server is told about the pickup only during a networked game.
		if (NetGame.state == NetGameState.Playing)
		{
			NetGame.Singleton.OnItemPickedUp(lastPickupHit);
		}

		lastPickupHit.gameObject.SetActive(false);

		int cnt;

		// Weapons placed in the world give a full clip, while dropped items and non-weapons give
		// their stored count.
		if (lastPickupHit.bDroppedByPlayer == false && WeaponManager.Singleton.isWeapon(lastPickupHit.itemType))
		{
			cnt = WeaponManager.Singleton.getMaxClipSizeForItemType(lastPickupHit.itemType);
		}
		else
		{
			cnt = lastPickupHit.count;
		}

		bool cheat = false;
		System_Inventory.singleton.addItem(lastPickupHit.itemType, cnt, cheat);

		CharacterAudio chAudio = GetComponent<CharacterAudio>();
		chAudio.OnPickupItem(true, lastPickupHit.itemType);

		Destroy(lastPickupHit.gameObject);

		lastPickupHit = null;
	}

	/// <summary>
	/// The checks run in order: not fists, a slot exists, the clip is not full, and ammo of the
	/// weapon's type is in the inventory. Only then does the character start reloading.
	/// </summary>
	public void requestReload()
	{
		SlotType slotT = System_Characters.getActiveSlotType();

		if (slotT == SlotType.Fists)
		{
			Core.DebugLog("You cant reload fists");
			return;
		}

		InventorySlot slot = System_Inventory.singleton.getInventorySlotOfSlotType(slotT);
		if (slot == null)
		{
			Core.DebugLog("Cant reload, failed to find slot");
			return;
		}

		//If our clip is full, cancel it
		if (isClipFull())
		{
			Core.DebugLog("Can't reload - clip is already full");
			return;
		}

		if (canReloadCurrentWeapon() == false)
		{
			return;
		}

		Core.DebugLog("RELOADING!");
		ch.startReload();
	}

	bool isClipFull()
	{
		SlotType slotT = System_Characters.getActiveSlotType();
		InventorySlot slot = System_Inventory.singleton.getInventorySlotOfSlotType(slotT);
		if (slot != null)
		{
			int maxClipSize = WeaponManager.Singleton.getMaxClipSizeForItemType(slot.type);
			return slot.count == maxClipSize;
		}
		// A missing slot is reported as full, which blocks a reload.
		return true; //couldnt find to tell if we can reload or not
	}

	float lastFastNotifToReloadTime ;

	bool canReloadCurrentWeapon()
	{
		if (ch.curWeapon == null)
		{
			Core.DebugLog("Cant erload because has no weapon");
			return false;
		}

		SlotType slot = System_Characters.getActiveSlotType();

		InventorySlot curSlot = System_Inventory. singleton.getInventorySlotOfSlotType(slot );
		ItemType ammoType = ch.curWeapon.ammoType;

		int cnt = System_Inventory.singleton.getItemCount(ammoType);
		if (cnt == 0)
		{
			// The HUD notice appears at most once per second, while every failed attempt is still
			// logged.
			if (Time.time - lastFastNotifToReloadTime > 1f)
			{
				System_HUD.singleton.TriggerFastNotifcation("Cant reload because has no ammo for the weapon!", string.Empty, System_HUD.DefaultFastNotifDuration);
				lastFastNotifToReloadTime =  Time.time;
			}

			Core.DebugLog("Cant reload because has no ammo for the weapon");
			return false;
		}

		return true;
	}

	/// <summary>
	/// Treats the active slot's count as the rounds in the clip; a missing slot counts as empty.
	/// </summary>
	bool isClipEmpty()
	{
		SlotType slotT = System_Characters.getActiveSlotType();

		InventorySlot slot = System_Inventory.singleton.getInventorySlotOfSlotType(slotT);
		if (slot == null || slot.count == 0)
			return true;
		return false;
	}

	int getCurClipCount()
	{
		SlotType slotT = System_Characters.getActiveSlotType();

		InventorySlot slot = System_Inventory.singleton.getInventorySlotOfSlotType(slotT);
		// The slot count is taken as the clip count; a missing slot gives 0.
		if (slot != null)
		{
			return slot.count;
		}
		return 0;
	}

	internal void respawnAt(float x, float y, float z)
	{
		transform.position = new Vector3(x, y, z);
		// Moves the character first, then lets the Character reset its own state.
		ch.handleRespawn();
	}

	public void onItemDropped(ItemType t)
	{
		CharacterAudio chAudio = GetComponent<CharacterAudio>();
		// Drops reuse the pickup sound.
		chAudio.OnPickupItem(true, t); 
	}

	/// <summary>
	/// Takes the throwable slot's item (a grenade) in hand; the attack button then throws it.
	/// </summary>
	public void throwWeapon()
	{
		InventorySlot slot = System_Inventory.singleton.getInventorySlotOfSlotType(SlotType.Throwable);
		// Ignored while a weapon switch is in progress, so a switch already under way is not
		// replaced.
		if (slot != null && !ch.isSwitchingWeapon())
			onActiveItemChange(slot.type);
	}
}
