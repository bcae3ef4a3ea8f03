/*
 * Drives one AI character by writing to its CharacterInput every frame. Roughly every 0.5 s it
 * looks for the nearest visible hostile and makes sure it holds a weapon. While an enemy was seen
 * within the last 0.3 s it aims, shoots and adjusts its distance. Otherwise it follows a nav mesh
 * path to target, which is either a camp spot it claims or target_dummy placed at an inspect or
 * safe-zone point. clearPrevTarget releases a claimed spot before any new target is set. On death
 * it drops its weapon, enables its helmet pickup and may drop supplies.
 */
using UnityEngine;
using UnityEngine.AI;

public class CharacterAI : MonoBehaviour
{
	/// <summary>
	/// Static, so changing either interval affects every AI at once.
	/// </summary>
	static public float PATH_REFRESH_INTERVAL = 1.0f;
	static public float LOOK_REFRESH_INTERVAL = 0.5f;

    /// <summary>
    /// The full view cone; canSee uses half of it, 90 degrees on each side of forward.
    /// </summary>
    float fieldOfView = 180.0f;
    /// <summary>
    /// The most the aim turns, in degrees per second, on yaw and pitch each.
    /// </summary>
    float aimAngleChangeSpeed = 180.0f;

	/// <summary>
	/// target is what the AI walks to. target_dummy belongs to this AI, gets moved to inspect
	/// positions and is destroyed in OnDestroy.
	/// </summary>
	GameObject target = null, target_dummy;
	Vector3 realTargetPos;
	NavMeshPath path;
	float elapsed = 0.0f;
	public float yawCorrection = 0.0f;
	bool bFollow = false;
	float elapsedLook = 0.0f;
	/// <summary>
	/// The index into path.corners of the next corner to walk to.
	/// </summary>
	int nextPoint = 0;
	Character ch;
	CharacterInput ci;
	CharacterClothes cc;
	/// <summary>
	/// Starts high so no engagement happens before the first sighting.
	/// </summary>
	float timeSinceSeenEnemy = 999.0f;
	Character enemy = null;
	Vector3 lastSeenEnemyPos;
	
	GameObject debugText;
	TextMesh debug_tm;
	
	//ai behavior
	float moveTowardsEnemyIfDistLargerThan;
	/// <summary>
	/// Together with the random 3..10 range picked in Start, this gives each AI its own preferred
	/// fighting distance.
	/// </summary>
	float moveAwayFromEnemyIfDistSmallerThan = 2.0f;
	/// <summary>
	/// Feeds the stuck check at the end of Update, which picks a new camp spot after one second
	/// without a target.
	/// </summary>
	float timeSinceTargetBecameNull = 0;
	
	public string nickName;
	
	void Start()
	{
		nickName = CharacterNames.getRandomNameAnyStyle();
		
		//ai behavior
		moveTowardsEnemyIfDistLargerThan = Random.Range(3f, 10f);
		
		target_dummy = new GameObject("target_dummy");
		
		path = new NavMeshPath();
		
		ch = GetComponent<Character>();
		if (ch != null)
		{
			ch.myAI = this;
		}
		
		ci = GetComponent<CharacterInput>();
		
		cc = GetComponent<CharacterClothes>();
		// Random outfits are only used outside team deathmatch, where AIManager applies team
		// colors instead.
		if (AIManager.aiGameMode != AIGameMode.TeamDeathMatch)
		{
			cc.setShirt(cc.getRandomShirtIndex());
			cc.setLegs(cc.getRandomLegsIndex());
			cc.setShoes(cc.getRandomShoesIndex());
		}
		
		// Values 51..99 of 0..99 pass, so the helmet chance is 49%.
		if (Random.RandomRange(0, 100) > 50)
		{
			CharacterAnimator charAnimator = cc.GetComponent<CharacterAnimator>();
			
			ItemType helmetType = ItemManager.getRandomHelmetType();
			charAnimator.setHelmet(helmetType);
		}
		
	
		goToRandomCampSpot();
	}
	
	/// <summary>
	/// Gives a random gun through setNextWeapon only when the character has neither a current nor a
	/// pending weapon. It runs on every look refresh.
	/// </summary>
	void makeSureThatAIHasWeapon()
	{
		if (ch.curWeapon != null)
			return;
		
		if (ch.nextWeapon != null)
			return;
	
		Weapon deagle = WeaponManager.Singleton.instanceWeaponForId(WeaponManager.Singleton.getRandomGunId());
		ch.setNextWeapon(deagle);
	}
	
	internal void startInspectSound(Vector3 v)
	{
		//IMPORTANT: we only inspect sound if there is no enemy
		if (enemy != null)
			return;
		
		startInspectPos(v);
	}
	
	/// <summary>
	/// Releases the old target, then claims a free camp spot by setting its owner. Without a free
	/// spot, it sends target_dummy to a random safe-zone point.
	/// </summary>
	void goToRandomCampSpot()
	{
		clearPrevTarget();
		
		AI_CampSpot spot = getRandomCampSpot();
		if (spot == null)
		{
			//fall back to launching place finding
			target = target_dummy;
			target.transform.position = AIManager.getRandomAIPosInsideSafeZone();
		}
		else
		{
			spot.owner = this;
			target = spot.gameObject;
		}
	}
	
	AI_CampSpot getRandomCampSpot(bool bMustBeInSafeZone = true)
	{
		AI_CampSpot[] aCamps = (AI_CampSpot[])GameObject.FindObjectsOfType(typeof(AI_CampSpot));
		// Scans every spot once starting from a random index and wrapping around, then returns the
		// first unowned one. For example, with 5 spots and randBase 3 the order is 3,4,0,1,2.
		int randBase = UnityEngine.Random.RandomRange(0, aCamps.Length);
		for (int i = 0; i < aCamps.Length; i++)
		{
			int index = ((i + randBase) % aCamps.Length);
			AI_CampSpot curCamp = aCamps[index];
			
			if (bMustBeInSafeZone)
			{
				// Spots are filtered by the zone only while a game zone exists.
				if (System_GameZone.gameZone != null && !System_GameZone.isWithinGameZone(curCamp.transform.position))
				{
					continue;
				}
			}
			
		
			if (curCamp.owner == null)
			{
				return curCamp;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Clearing owner matters because getRandomCampSpot skips any spot that still has an owner.
	/// </summary>
	void clearPrevTarget()
	{
		if (target != null)
		{
			AI_CampSpot campSpot = target.GetComponent<AI_CampSpot>();
			if (campSpot != null)
			{
				campSpot.owner = null;
			}
			target = null;
		}
	}
	
	void startInspectPos(Vector3 v)
	{
		//avoid target being null
		if (target_dummy == null)
			return;
		
		clearPrevTarget();
		
		target = target_dummy;
		target_dummy.transform.position = v;
	}
	
	void startInspectEnemyPos()
	{
		startInspectPos(lastSeenEnemyPos);
	}
	
	/// <summary>
	/// With the target cleared, the stuck check picks a new camp spot after a second if no enemy is
	/// tracked.
	/// </summary>
	void onTargetReached()
	{
		if (target != null)
		{
		}
		
		clearPrevTarget();
	}
	
	public void onCharacterDeath()
	{
		// Drops the held weapon at eye height with its maximum clip count.
		ItemManager.Singleton.instantiateItemPickupAndSetupPhysics(ch.getCurWeaponItemType(), ch.getEyes(), ch.getCurWewaponMaxClipCount(), ItemPickup.getAndIncreaseNetItemCounter());
		
		//SPECIAL CASE FOR HELMET:
		CharacterAnimator charAnimator = GetComponent<CharacterAnimator>();
		if (charAnimator != null && charAnimator.curHelmet != null)
		{
			ItemPickup ip = charAnimator.curHelmet.GetComponent<ItemPickup>();
			if (ip != null)
			{
				// Enabling the helmet's ItemPickup lets it be collected.
				ip.enabled = true;
			}
		}
		
		//drop ammo if not killed by nade
		if (Random.RandomRange(0, 100) > 25)
		{
			int cnt = Random.Range(1, 3);
			for (int i = 0; i < cnt; i++)
			{
				int r = Random.RandomRange(0, 4);
				if (r == 0)
				{
					ItemManager.Singleton.instantiateItemPickupAndSetupPhysics(ItemType.Ammo_9mm, ch.getEyes() + Vector3.up * 0.25f + 0.25f * Random.insideUnitSphere, Random.Range(2, 5) * 10, ItemPickup.getAndIncreaseNetItemCounter());
				}
				else if (r == 1)
				{
					ItemManager.Singleton.instantiateItemPickupAndSetupPhysics(ItemType.Bandage, ch.getEyes() + Vector3.up * 0.25f + 0.25f * Random.insideUnitSphere, 1, ItemPickup.getAndIncreaseNetItemCounter());
				}
				else if (r == 2)
				{
					ItemManager.Singleton.instantiateItemPickupAndSetupPhysics(ItemType.FirstAidKit, ch.getEyes() + Vector3.up * 0.25f + 0.25f * Random.insideUnitSphere, 1, ItemPickup.getAndIncreaseNetItemCounter());
				}
				else if (r == 3)
				{
					ItemManager.Singleton.instantiateItemPickupAndSetupPhysics(ItemType.Pills, ch.getEyes() + Vector3.up * 0.25f + 0.25f * Random.insideUnitSphere,1, ItemPickup.getAndIncreaseNetItemCounter());
				}
			}
		}
		
		// Runs after the weapon's item type and clip count have been read for the drop above.
		ch.immediatelyRemoveNextOrCurWeapon();
	}
	
	void OnDestroy()
	{
		Destroy(target_dummy);
	}
	
	void Update()
	{
		// Nothing runs while time is nearly paused or the character is dead.
		if (Time.timeScale < 0.1f)
			return;
		
		if (!ch.isAlive())
		{
			return;
		}
		
		// Input is cleared every frame, so only the branches below produce movement, aiming or
		// firing.
		ci.bAttack = false;
		ci.bAim = false;
		ci.forwardMove = 0;
		ci.sideMove = 0;
		
		if (debug_tm != null)
		{
			debug_tm.text = string.Empty;
			
			debug_tm.text += "Health=" + ch.health + System.Environment.NewLine;
		}
		
		if (target == null)
		{
			timeSinceTargetBecameNull += Time.deltaTime;
		}
		else
		{
			timeSinceTargetBecameNull = 0;
		}
		
		//update look for enemy
		if (elapsedLook > LOOK_REFRESH_INTERVAL)
		{
			elapsedLook = 0.0f;
			
			updateLook();
			
			makeSureThatAIHasWeapon();
		}
		else
		{
			elapsedLook += Time.deltaTime;
		}
		
		if (enemy != null)
		{
			// A dead enemy is forgotten, and the large time value skips the engage branch.
			if (!enemy.isAlive())
			{
				timeSinceSeenEnemy = 9999.0f;
				enemy = null;
			}
		}
		
		
		if (timeSinceSeenEnemy < 0.3f) //interval is larger than seeing interval to avoid shaking in aiming
		{
			if (enemy != null)
			{
				Vector3 d = enemy.transform.position - transform.position;
				d.y = 0;
				// Only while the enemy is within 2 units horizontally is the position refreshed
				// every frame. Otherwise it stays at the eye position from the last look.
				if ((d.sqrMagnitude < 4.0f))
				{
					lastSeenEnemyPos = enemy.transform.position;
				}
			}
			
			ci.bAim = true;
			
			float aimError = aimTowards(lastSeenEnemyPos, aimAngleChangeSpeed);
			
			// Moves target_dummy even when target is a camp spot, so an inspect can later start
			// from there.
			target_dummy.transform.position = lastSeenEnemyPos;

			// Fires only when the combined yaw and pitch error is under 25 degrees and the last
			// sighting is under 0.2 s old.
			if (aimError < 25.0f && timeSinceSeenEnemy < 0.2f)
			{
				ci.bAttack = true;
			}
			
			Vector3 d2 = ch.getEyes() - lastSeenEnemyPos;
			if (ch.curWeapon != null)
			{
				//toss aside ai behavior
				if (moveTowardsEnemyIfDistLargerThan < d2.magnitude)
				{
					d2.y = 0;
					d2.Normalize();
					ci.setupMovingTowards(d2);
				}
				else if (moveAwayFromEnemyIfDistSmallerThan > d2.magnitude)
				{
					d2.y = 0;
					d2.Normalize();
					ci.setupMovingTowards(-d2);
				}
			}
			else
			{
				d2.y = 0;
				d2.Normalize();
				
				ci.setupMovingTowards(d2);
			}
		}
		else
		{
			if (enemy != null)
			{
				// Losing sight sends the AI to the last seen position through target_dummy.
				startInspectEnemyPos();
				enemy = null;
			}
			
			//avoid target goes into red zone
			if (target != null)
			{
				// A target that leaves the game zone is replaced by a new camp spot.
				if (System_GameZone.gameZone != null && !System_GameZone.isWithinGameZone(target.transform.position))
				{
					goToRandomCampSpot();
				}
			}
			
			updateNavigation();
		
			//use ray to detect door to open
			if (Mathf.Abs(ci.forwardMove) > 0.1f)
			{
				Ray r = new Ray(ch.getEyes(), transform.forward);
				RaycastHit hit;
				
				int FRONT_DETECT_DIST = 1;
				
				// Casts 1 unit ahead, against layer 0 only. It checks the hit object and then its
				// parent for a Door and opens it if closed.
				if (Physics.Raycast(r, out hit, FRONT_DETECT_DIST, 1))
				{
					GameObject hitGo = hit.collider.gameObject;
			
					
					Door d = hitGo.GetComponent<Door>();
					if (d == null)
					{
						if (hitGo.transform.parent != null)
						{
							d = hitGo.transform.parent.GetComponent<Door>();
						}
					}
		
				
					
					if (d != null)
					{
						if (d.isClosed())
						{
							d.startOpening();
						}
					}
				}
			}
		}
		
		//check for stuck
		if (timeSinceTargetBecameNull > 1.0f)
		{
			if (enemy == null)
			{
				goToRandomCampSpot();
			}
		}
	}
	
	/// <summary>
	/// Converts the muzzle direction and the direction to lastSeenEnemyPos into yaw (atan2 of x and
	/// z) and pitch (angle from straight up). It turns ci.yaw and ci.pitch by at most
	/// speed*deltaTime each, for example 3.6 degrees at speed 180 and 0.02 s. It returns the summed
	/// absolute error in degrees, or 0 without a muzzle, which passes the fire check.
	/// </summary>
	float aimTowards(Vector3 p, float speed)
	{
		Transform tMuzzle = ch.curWeaponMuzzle;
		if (tMuzzle == null)
			return 0;
		
		Ray rMuzzle = ch.getMuzzleRay(tMuzzle);
		{
			Vector3 d = rMuzzle.direction;
			d.Normalize();
			
			float myYaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
			float myPitch = Mathf.Acos(d.y) * Mathf.Rad2Deg;
			
			{
				Vector3 d2 = lastSeenEnemyPos - rMuzzle.origin;				
				d2.Normalize();
				float enemyYaw = Mathf.Atan2(d2.x, d2.z) * Mathf.Rad2Deg;
				float enemyPitch = Mathf.Acos(d2.y) * Mathf.Rad2Deg;
				
				float dYaw = Mathf.DeltaAngle(myYaw, enemyYaw);
				float dPitch = enemyPitch - myPitch;
	
				float dAngle = speed * Time.deltaTime;
				
				ci.yaw = Mathf.MoveTowardsAngle(ci.yaw, ci.yaw + dYaw, dAngle);
				ci.pitch = Mathf.MoveTowardsAngle(ci.pitch, ci.pitch + dPitch, dAngle);
				
				//keep pitch in [-180.0f, +180.0f]
				if (ci.pitch > 180.0f)
				{
					ci.pitch -= 360.0f;
				}
				else if (ci.pitch < -180.0f)
				{
					ci.pitch += 360.0f;
				}
				
				return (Mathf.Abs(dYaw)+Mathf.Abs(dPitch));
			}
		}
	}
	
	Vector3 lastSeeDir;
	float lastSeeDist;
	Ray ra = new Ray();
	Vector3 lastSeeDelta;
	
	/// <summary>
	/// Stores the delta, direction and distance in the lastSee fields, which updateLook reads after
	/// the call. The target must be within half the view cone, and any layer-0 hit before it other
	/// than the target's own object blocks sight.
	/// </summary>
	bool canSee(Character och)
	{
		lastSeeDelta = och.getEyes() - ch.getEyes();
		lastSeeDir = lastSeeDelta.normalized;
		lastSeeDist = lastSeeDelta.magnitude;
		
		if (Vector3.Angle(lastSeeDir, transform.forward) > fieldOfView * 0.5f)
			return false;
		
		ra.origin = ch.getEyes();
		ra.direction = lastSeeDir;
		
		RaycastHit h;
		const int layerMask = 1 << 0;
		
		if (Physics.Raycast(ra, out h, lastSeeDist, layerMask) )
		{
			if (h.collider.gameObject != och.gameObject)
			{
				return false;
			}
		}
		
		return true;
	}
	
	void updateLook()
	{
		// Only characters closer than the camera's far distance can become the enemy.
		float closestDist = AutoCameraUpdater.zFarReadOnly;
		Character closestCh = null;

		for (int i = 0; i < Character.chars.Count; i++)
		{
			Character och = Character.chars[i];
			
			//ignore myself
			if (och == ch)
				continue;
			
			// AllVsPlayer targets only player-controlled characters, team deathmatch skips
			// teammates, and other modes target everyone.
			if (AIManager.aiGameMode == AIGameMode.AllVsPlayer && och.myPC == null)
				continue;
			
			if (AIManager.aiGameMode == AIGameMode.TeamDeathMatch && och.team == this.ch.team)
				continue;
			
			//ignore corpses
			if (!och.isAlive())
				continue;
			
			if (canSee(och))
			{
				if (lastSeeDist < closestDist)
				{
					closestDist = lastSeeDist;
					closestCh = och;
				}
			}
		}
		
		if (closestCh != null)
		{
			Debug.DrawLine(ch.getEyes(), closestCh.getEyes(), Color.red, 0.225f);
			
			enemy = closestCh;
			timeSinceSeenEnemy = 0.0f;
			lastSeenEnemyPos = closestCh.getEyes();
		}
		else
		{
			// Grows by the look interval that passed since the previous look.
			timeSinceSeenEnemy += LOOK_REFRESH_INTERVAL;
		}
	}
	
	void updateNavigation()
	{
		if (target == null)
			return;
		
		Vector3 targetDir = Vector3.zero;

		{
			Vector3 p = target.transform.position;
			Vector3 d = transform.position - p;
			
			// Height counts only when the AI is at least 1 unit above the target.
			if (d.y < 1.0f)
				d.y = 0;
			
			if (debug_tm != null)
			{
				debug_tm.text += "bFollow=" + bFollow + System.Environment.NewLine;
				debug_tm.text += "Dist2Tgt=" + d.magnitude + System.Environment.NewLine;
			}
			
			// On arrival the AI takes the target's facing and releases the target.
			if (d.magnitude < 0.2f)
			{
				ci.forwardMove = 0;
				ci.yaw = target.transform.eulerAngles.y;
				
				onTargetReached();
			}
			else
			{
				bool bNewNavProcess = false;
				
				elapsed += Time.deltaTime;
				{
					
					// elapsed is not reset when the target changes, and the first path is computed
					// only after a second of navigating. Until then path has no corners, so
					// targetDir stays zero and the AI stands still.
					if (elapsed > PATH_REFRESH_INTERVAL)
					{
						elapsed = 0.0f;
						
						NavMesh.CalculatePath(transform.position, p, -1, path);
						bNewNavProcess = true;
					}
				}
				
				if (path != null)
				{
					for (int i = 0; i < path.corners.Length-1; i++)
					{
						Debug.DrawLine(path.corners[i], path.corners[i+1], Color.red);
					}
				}
				
				{
					if (bNewNavProcess)
					{
						nextPoint = 0;
					}
					
					if (path != null)
					{
						// Skips corners within 0.1 units horizontally and walks toward the first
						// farther corner.
						while (nextPoint < path.corners.Length)
						{
							targetDir = path.corners[nextPoint] - transform.position;
							targetDir.y = 0;
							if (targetDir.magnitude < 0.1f)
							{
								nextPoint += 1;
							}
							else
							{
								targetDir.Normalize();
								
								break;
							}
						}
					}
				}
				
				// The move input is 1 toward a normalized corner direction and 0 when there are no
				// corners.
				ci.forwardMove = targetDir.magnitude;
				{
					ci.yaw = Mathf.Atan2(targetDir.x, targetDir.z) * Mathf.Rad2Deg;
				}
			}
		}
	}
}
