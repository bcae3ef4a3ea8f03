/*
 * Sets up a single-player round by reading the chosen mode and opponent count and spawning AI
 * characters at spawn points. In team deathmatch it splits those characters into two teams, and it
 * scatters random item pickups on the nav mesh. The static aiGameMode is shared with CharacterAI,
 * which reads it for targeting and clothing. Awake registers the instance in System_AI.aiMgr and
 * OnDestroy clears it. Every spawn refreshes the HUD counts and re-checks the end condition, which
 * schedules the summary three seconds later. Walking and shooting notifications send nearby AI
 * characters to inspect where the sound came from.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AI;

public class AIManager : MonoBehaviour
{
	/// <summary>
	/// Static, so all instances share it. Awake sets TeamDeathMatch as a default and Start
	/// overwrites it from the single-player prefs.
	/// </summary>
	public static AIGameMode aiGameMode;
	
	/// <summary>
	/// Static, so Awake resets it for each new round. Update advances it, and checkEndGameCondition
	/// ignores the first 15 seconds of it.
	/// </summary>
	static float elapsedGameTime = 0.0f;
	

	//return Vector3.zero if random pos cannot be found
	Vector3 getRandomPosOnNavMesh()
	{
		// Up to 200 tries at random points with x and z in 450..549 and y in 0..49. The search
		// radius grows by 10 after each miss, from 10 on the first try to 2000 on the last.
		int MAX_TRY_COUNT = 200;
		float sampleRange = 10.0f;
		for (int i = 0; i < MAX_TRY_COUNT; i++)
		{
			int randX = UnityEngine.Random.RandomRange(450, 550);
			int randZ = UnityEngine.Random.RandomRange(450, 550);
			int randY = UnityEngine.Random.RandomRange(0, 50);
			
			
			NavMeshHit hit;
			
			if (NavMesh.SamplePosition(new Vector3(randX, randY, randZ), out hit, sampleRange, NavMesh.AllAreas))
			{
				return hit.position;
			}
			else
			{
				sampleRange += 10.0f;
			}
		}
		
		return Vector3.zero;
	}
	
	void Awake()
	{
		// Reset here because the static value would otherwise carry over from a previous round.
		elapsedGameTime = 0;
		aiGameMode = AIGameMode.TeamDeathMatch;
		System_AI.aiMgr = this;
	}
	
	void OnDestroy()
	{
		System_AI.aiMgr = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
		elapsedGameTime += Time.deltaTime;
	}

	void Start()
	{
		// The stored prefs id is cast directly to the enum, so its numbering must match
		// AIGameMode.
		aiGameMode = (AIGameMode)Scene_Play.prefs_singleplayer_gamemode_id;
		int num = Scene_Play.prefs_singleplayer_num_opponents;
	
		if (aiGameMode == AIGameMode.TeamDeathMatch)
		{
			for (int i = 0; i < num; i++)
			{
				AITeam team;
				// The first num/3 spawns (integer division) go to Blues and the rest to Reds. For
				// example, with num=7 there are 2 Blues and 5 Reds, and with num=2 there are 0
				// Blues.
				if (i < num / 3)
					team = AITeam.Blues;
				else
					team = AITeam.Reds;
				
				spawnAI(RespawnZone.getRandomSpawnPoint_FarFromOthers(), team);
			}
		}
		else
		{
			for (int i = 0; i < num; i++)
			{
				spawnAI(RespawnZone.getRandomSpawnPoint_FarFromOthers(), AITeam.None);
			}
		}
		
		// Scatters 30 to 59 items, because the integer range excludes its maximum.
		distributeRandomItems(Random.RandomRange(30, 60));
	}
	
	void distributeRandomItems(int cnt)
	{
		for (int i = 0; i < cnt; i++)
		{
			Vector3 p = getRandomPosOnNavMesh();
			// Lifts the pickup one unit above the sampled nav mesh point.
			p += Vector3.up * 1.0f;
			
			// Each of the five item kinds has a 1-in-5 chance. Ammo comes in stacks of 20, 30 or
			// 40.
			int r = Random.RandomRange(0, 5);
			if (r == 0)
			{
				ItemManager.Singleton.instantiateItemPickupAndSetupPhysics(ItemType.Ammo_9mm, p, Random.Range(2, 5) * 10, ItemPickup.getAndIncreaseNetItemCounter());
			}
			else if (r == 1)
			{
				ItemManager.Singleton.instantiateItemPickupAndSetupPhysics(ItemType.Bandage, p, 1, ItemPickup.getAndIncreaseNetItemCounter());
			}
			else if (r == 2)
			{
				ItemManager.Singleton.instantiateItemPickupAndSetupPhysics(ItemType.FirstAidKit, p, 1, ItemPickup.getAndIncreaseNetItemCounter());
			}
			else if (r == 3)
			{
				ItemManager.Singleton.instantiateItemPickupAndSetupPhysics(ItemType.Pills, p, 1, ItemPickup.getAndIncreaseNetItemCounter());
			}
			else if (r == 4)
			{
				ItemManager.Singleton.instantiateItemPickupAndSetupPhysics(WeaponManager.Singleton.getWeaponDefForId(WeaponManager.Singleton.getRandomGunId()).itemType, p, 1, ItemPickup.getAndIncreaseNetItemCounter());
			}
		}
	}
	
	void spawnAI(Vector3 pos, AITeam team)
	{
        // CharacterAI's Start later links itself to the Character through ch.myAI.
        GameObject ai = CharactersManager.instance.spawnCharacter(0, pos, false, false);
		CharacterAI cai = ai.AddComponent<CharacterAI>();
		Character c = ai.GetComponent<Character>();
		c.team = team;
		
		if (aiGameMode == AIGameMode.TeamDeathMatch)
		{
			// Recolors every character in Character.chars, not only the one just spawned.
			setTeamColors();
		}
		
		refreshPlayerCounts();
	}
	
	public static void setTeamColors()
	{
		for (int i = 0; i < Character.chars.Count; i++)
		{
			Character c = Character.chars[i];
			
			Color teamColor;
			// Every team other than Reds, including None, gets blue.
			if (c.team == AITeam.Reds)
				teamColor = Color.red;
			else
				teamColor = Color.blue;
			
			CharacterClothes cc = c.GetComponent<CharacterClothes>();
			if (cc != null)
			{
				cc.setShirtSupportingColors();
				cc.setLegsSupportingColors();
				
				cc.setLegsColor(teamColor);
				cc.setShirtColor(teamColor);
				cc.setShoesColor(teamColor);
			}
		}
	}
	
	public bool checkEndGameCondition()
	{
		// The round cannot end in its first 15 seconds or while there are one or no characters.
		if (elapsedGameTime < 15.0f)
			return false;
		
		int totalChars = Character.chars.Count;
		if (totalChars <= 1)
			return false;
		
		if (aiGameMode == AIGameMode.TeamDeathMatch)
		{
			int redsAlive = Character.countTeamAlive(AITeam.Reds);
			int bluesAlive = Character.countTeamAlive(AITeam.Blues);
			
			// Team deathmatch ends when either team has nobody alive. Other modes end when at most
			// one character is alive.
			if (redsAlive == 0 || bluesAlive == 0)
				return true;
		}
		else
		{
			int alive = Character.countAlives();
			int dead = Character.countDeads();
			
			if (alive <= 1)
				return true;
		}
		
		return false;
	}
	
	public void refreshPlayerCounts()
	{
		// HUD counts and end checks run only while NetGame is disconnected.
		if (NetGame.state != NetGameState.Disconnected)
			return;
		
		int alive = Character.countAlives();
		int dead = Character.countDeads();
		
		System_HUD.singleton.uiHud.UpdatePlayerNum(alive, dead, Character.chars.Count, 0);
		
		if (checkEndGameCondition())
		{
			// Invoke calls the method by name, so renaming finishRoundAndShowSummary would
			// silently stop the summary from appearing.
			Invoke("finishRoundAndShowSummary", 3.0f);
		}
	}
	
	public void finishRoundAndShowSummary()
	{
		// Writes one entry per character, in Character.chars order, into the elements of the
		// array.
		PlayerSummary[] pSummary = new PlayerSummary[Character.chars.Count];
		for (int i = 0; i < Character.chars.Count; i++)
		{
			Character ch = Character.chars[i];
			
			pSummary[i].nickname = ch.getNickName();
			pSummary[i].rank = ch.rank;
			pSummary[i].kills = ch.kills;
		}
		
		System_GameSummary.singleton.ui_gameSummary.OnGameSummaryPlayerListReceived(pSummary);
		System_GameSummary.singleton.ui_gameSummary.Show();
		System_GameSummary.singleton.ui_gameSummary.StartRoundEndTimer(15.0f);
	}
	
	public void OnCharacterWalking(Character ch, CharacterAudio.GroundType type, float speed)
	{
		// In AllVsPlayer, only footsteps of player-controlled characters (those with myPC set)
		// alert the AI.
		if (aiGameMode == AIGameMode.AllVsPlayer && ch.myPC == null)
			return;
		
		float maxDist;
		// The speed picks the hearing radius: below 4 gives 2, below 8 gives 10, otherwise 20. For
		// example, a speed of 5 alerts AI within 10 units.
		if (speed < 4.0f)
		{
			maxDist = 2.0f;
		}
		else if (speed < 8.0f)
		{
			maxDist = 10.0f;
		}
		else
		{
			maxDist = 20.0f;
		}
		
		// Comparing squared eye-to-eye distances avoids a square root per character.
		float dist2 = maxDist * maxDist;
		
		Vector3 chEyes = ch.getEyes();
		
		for (int i = 0; i < Character.chars.Count; i++)
		{
			Character c = Character.chars[i];
			
			if (c == ch)
				continue;
			
			Vector3 delta = c.getEyes() - chEyes;
			float len2 = delta.sqrMagnitude;
			
			if (len2 < dist2)
			{
				if (c.myAI != null)
				{
					// startInspectSound does nothing while that AI already tracks an enemy.
					c.myAI.startInspectSound(chEyes);
				}
			}
		}
	}
	
	public void OnCharacterShoot(Character ch, Ray r, Weapon w)
	{
		if (aiGameMode == AIGameMode.AllVsPlayer && ch.myPC == null)
			return;
		
		// Gunshots are heard within 100 units whatever the weapon.
		float maxDist = 100.0f;
		
		float dist2 = maxDist * maxDist;
		
		List<Character> aCharIndexToReactToSound = new List<Character>();
	
		Vector3 chEyes = ch.getEyes();
		
		for (int i = 0; i < Character.chars.Count; i++)
		{
			Character c = Character.chars[i];
			
			if (c == ch)
				continue;
			
			Vector3 delta = c.getEyes() - chEyes;
			float len2 = delta.sqrMagnitude;
			
			if (len2 < dist2)
			{
				if (c.myAI != null)
				{
					c.myAI.startInspectSound(chEyes);
				}
			}
		}
	}

	/// <summary>
	/// Samples five random points in the game zone and snaps each to the nav mesh within 10000
	/// units. It keeps the snapped point that is horizontally nearest the zone's center.
	/// </summary>
	public static Vector3 getRandomAIPosInsideSafeZone()
	{
		//pick random points until found the nearest one
		float closestDist2 = float.MaxValue;
		Vector3 closestPoint = Vector3.zero;
		
		int MAX_TRY_COUNT = 5, cnt = MAX_TRY_COUNT;
		for (int i = 0; i < cnt; i++)
		{
			Vector3 p = System_GameZone.getRandomPointWithinZone();
			NavMeshHit hit;
			// -1 sets every bit, so every nav mesh area is searched.
			const int allAreas = -1;
			NavMesh.SamplePosition(p, out hit, 10000.0f, allAreas);
			Vector3 navP = hit.position;
			
			Vector3 zonePos = System_GameZone.gameZone.transform.position;
			Vector3 d = zonePos - navP;
			// Zeroing y makes height differences irrelevant to the choice.
			d.y = 0;
			float dist2 = d.magnitude;
			
			if (dist2 < closestDist2)
			{
				closestDist2 = dist2;
				closestPoint = navP;
			}
		}
		
		return closestPoint;
	}
}
