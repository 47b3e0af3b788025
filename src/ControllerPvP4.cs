/*
 * Runs a timed team-versus-team fight. Start reads both sides' cards from the current tournament
 * level and loads every warrior asynchronously into slot lists. Only when every slot is filled and
 * an active warrior exists does it show the fight panels and start the clock. Each frame after
 * that, Update counts down, hands control to a living teammate when the active warrior falls,
 * refreshes AI targets, checks for a wiped-out side and runs FightMgr. At the end the result goes
 * to Lua once, then a loss runs OnGameOver and a win runs FinishStage, while FightMgr.pause stays
 * held.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControllerPvP4 : MonoBehaviour
{
	/// <summary>
	/// Filled by BuildWarriorAttending in team order; only its first three entries are sorted by
	/// action value.
	/// </summary>
	[HideInInspector]
	public List<WarriorCard> selfWarriorsInQueue = new List<WarriorCard> ();
	[HideInInspector]
	public List<WarriorCard> enemyWarriorsInQueue = new List<WarriorCard> ();
	[HideInInspector]
	public List<WarriorCard> selfWarriorsAll = new List<WarriorCard> ();
	[HideInInspector]
	public List<WarriorCard> enemyWarriorsAll = new List<WarriorCard> ();
	public Transform[] selfSpawnPoints;
	public Transform[] enemySpawnPoints;
	public Transform cameraStartPoint;
	public Transform cameraStopPoint;
	[HideInInspector]
	public float leftSecs = 120;
	public bool manualUltimateSpell = false;
	/// <summary>
	/// Set at the end of Start and cleared in OnDestroy, so it is null before Start has run.
	/// </summary>
	public static ControllerPvP4 Instance { get ; protected set; }
	/// <summary>
	/// Seconds Update keeps running after the finish before it disables this component.
	/// </summary>
	private float finishDelay = 2f;
	private float startDelay = 1.5f;
	private Camera gameCamera;
	public LookTargetCamera cameraController
	{
		get
		{
			return mCameraController;
		}
	}


	private LookTargetCamera mCameraController;

	private float startTime;
	private bool started = false;
	private bool finished = false;
	private bool finishNotified = false;
	private bool isWinner;
	private float combatTime;

	/// <summary>
	/// The camera controller is switched off here so it cannot move the camera before Start places
	/// it at cameraStartPoint.
	/// </summary>
	void Awake()
	{
		gameCamera = Camera.main;
		mCameraController = gameCamera.GetComponent<LookTargetCamera> ();
		if (mCameraController != null) {
			mCameraController.enabled = false;
		}
	}

	void Start ()
	{
		GameMode.fightMode = Fight_Mode.PVP;
		gameCamera.transform.position = cameraStartPoint.position;
		gameCamera.transform.rotation = cameraStartPoint.rotation;
		// Fetched again and added if missing, so after Start mCameraController is never null and
		// Update and FinishStage can use it.
		mCameraController = gameCamera.GetComponent<LookTargetCamera> ();
		if (mCameraController == null) {
			mCameraController = gameCamera.gameObject.AddComponent<LookTargetCamera> ();
		} else {
			mCameraController.enabled = true;
		}
		// Needs at least one self spawn point.
		mCameraController.UpdateTargetPosImmediate (selfSpawnPoints[0].position);

		FightMgr.pause = false;

		// Must run before PlaySpawnWarrior, which walks the All lists this fills; the coroutine
		// issues every Spawn call before its first yield.
		BuildWarriorAttending ();
		StartCoroutine (PlaySpawnWarrior ());

		tEnemyHelperSkillCheck.StartUp (8);

		Instance = this;
		KofJoystickEvent.isActionHide = true;
	}

	IEnumerator PlaySpawnWarrior()
	{
		FightMgr.pause = true;

		for (int i = 0; i < selfWarriorsAll.Count; i++) {
			int k=i;
			// A null placeholder reserves slot i, so the async load callback can write
			// vecWarrior[nIndex] whatever order the loads finish in.
			FightMgr.Instance.listSelfWarriorTeam.Add (null);
			// Warriors beyond the spawn points share the last one: with 3 points, warriors 3 and 4
			// both spawn at point 2.
			if (k >= selfSpawnPoints.Length) {
				Spawn (selfWarriorsAll [i], k, FightMgr.Instance.listSelfWarriorTeam, selfSpawnPoints [selfSpawnPoints.Length - 1], true);

			} else {
				Spawn (selfWarriorsAll [i], k, FightMgr.Instance.listSelfWarriorTeam, selfSpawnPoints [k], true);
			}
		}

		for (int i = 0; i < enemyWarriorsAll.Count; i++) {
			int k=i;
			enemyWarriors.Add (null);
			enemySwitchTimes.Add (0);
			if (k >= enemySpawnPoints.Length) {
				Spawn (enemyWarriorsAll [i], k, enemyWarriors, enemySpawnPoints [enemySpawnPoints.Length - 1], false);

			} else {
				Spawn (enemyWarriorsAll [i], k, enemyWarriors, enemySpawnPoints [k], false);
			}
		}

		// Waits until self slot 0 has set the active warrior and every slot on both sides holds a
		// loaded warrior.
		while (FightMgr.Instance.activeWarrior == null || !AllReady ()) {
			yield return null;
		}

		EffectCreator.CreateEffectAt (10000011, Vector3.zero, Vector3.zero);
		yield return new WaitForSeconds (startDelay);

		PveFightBottomPanel.Show (
			()=>enabled,
			()=>FightMgr.Instance.activeWarrior,
			(v)=>FightMgr.autoObjectiveWorking=v,
			()=>true,
			false,
			true,
			false);
				
		UIUtility.ShowPanel ("CJYX2_PvpFightPanel");
		PvpFightPanel3.controller = this;
		// combatTime at the finish is Time.time minus this value.
		startTime = Time.time;
		started = true;
		FightMgr.pause = false;
	}

	/// <summary>
	/// All setup happens in the load callback. Only self slot 0 becomes the active warrior with
	/// slow motion on death. Only self ultimates join FightMgr's list, while both sides get the
	/// arena cooldown. A warrior already in the slot is destroyed and replaced.
	/// </summary>
	public void Spawn(WarriorCard card, int nIndex, List<Warrior> vecWarrior, Transform spawnPoint, bool bSelf)
	{
		if (card == null)
			return;
		WarriorLoader.LoadWarriorAsync (card, spawnPoint.position, spawnPoint.rotation, delegate(Warrior warrior) {
			warrior.BindCombatData (LevelLoader.Instance.CurLevel.GetWarriorCombatData (card, 1.0f));
			warrior.EnablePassiveSpells ();

			if (nIndex == 0) {
				if (bSelf)
				{
					SlowMotionOnDead slowMotionOnDead = warrior.gameObject.AddMissingComponent<SlowMotionOnDead>();
					slowMotionOnDead.vibrate = "vibrate_09";

					FightMgr.Instance.activeWarrior = warrior;

					EffectCreator.CreateEffectAt(10002101, warrior.transform.position, Vector3.zero, delegate (GameObject eff) {
						eff.transform.AttachTo(warrior.transform);
						eff.transform.localScale = Vector3.one;

						FightMgr.Instance.ObjMainHeroEff = eff;
					});
				}

			}
			if (bSelf) {
				EffectCreator.CreateEffectAt (10000003, warrior.transform.position, Vector3.zero, delegate(GameObject eff) {
					eff.transform.AttachTo (warrior.transform);
					eff.transform.localScale = Vector3.one;
				});
			}
			//给英雄添加终极技*所有的英雄
			if (warrior.spellFilter != null && warrior.spellFilter.ultimateSpell) {
				if (bSelf) {
					if (FightMgr.Instance.ultimateSpells != null)
						FightMgr.Instance.ultimateSpells.Add (warrior.spellFilter.ultimateSpell);
				}
			}

			//初始化终极技CD
			if (warrior.spellFilter != null && warrior.spellFilter.ultimateSpell) {
				// The cooldown is a constant read from Lua and applies to every warrior with an
				// ultimate, on both sides.
				warrior.spellFilter.ultimateSpell.SetCooldown (TemplateLuaData.GetConstFromLua ("UltimateCDInArena"));
			}

			FightMgr.Instance.AddUnit (warrior.pid, warrior);

			// In multiplayer levels, warriors that are not the local player's move by network
			// updates.
			if (LevelBase.IsMultiPlayerLevel() && !warrior.IsSelf()) {
				warrior.SetMovementType(MovementTypes.NetNormal);
			}
			
			if (card.isCaptain)
			{
				warrior.EquipWeaponSoul();
			}
			
			warrior.EnablePassiveSpells();

			warrior.friendlyHpBar = true;
			// Teams are numbered per slot: self slot n is 11+n and enemy slot n is 21+n, so slot 2
			// gives 13 and 23; the tens give the side (GameUnit.Side), so slots of one team are friends.
			if (bSelf) {
				warrior.team = 11 + nIndex;
			} else {
				warrior.team = 21 + nIndex;
				// listEnemyWarriorTeam gets warriors in the order their loads finish, unlike
				// enemyWarriors, which is indexed by slot.
				FightMgr.Instance.listEnemyWarriorTeam.Add (warrior);
			}
			warrior.invincible = false;
			warrior.navAgent.enabled = true;
			if (vecWarrior[nIndex] != null) {
				UnityEngine.Object.DestroyImmediate (vecWarrior[nIndex].gameObject);				
			}
			vecWarrior[nIndex] = warrior;
		});
	}

	void OnDestroy ()
	{
		UIUtility.HidePanel ("PveFightBottomPanel");
		UIUtility.HidePanel ("CJYX2_PvpFightPanel");
		Instance = null;
	}

	/// <summary>
	/// Maps an enemy team 21 to 25 to the self team of the same slot, so 23 gives 13; any other
	/// value logs a warning and gives 0.
	/// </summary>
	int GetTargetTeam(int targetteam)
	{
		for(int nIndex = 0; nIndex < 5; ++nIndex)
		{
			if (targetteam == (21 + nIndex)) {
				return (11 + nIndex);
			}
		}
		Debug.LogWarning("GetTeamErr");
		return 0;
	}

	/// <summary>
	/// For each living warrior on both sides, gets or adds its auto PvP handler and, when its
	/// target is missing or dead, picks the nearest enemy within 150 units with no further filter.
	/// </summary>
	void UpdatePvpTargetsInConfusion()
	{
		Action<List<Warrior>,List<Warrior>> updateTargetsByTeam = delegate(List<Warrior> sourceTeam, List<Warrior> targetTeam) {
			
			foreach(var warrior in sourceTeam)
			{
				if(warrior != null && !warrior.isDead)
				{
					var handler = GetWarriorAutoPvpHandler(warrior);
					
					if(handler.target == null || handler.target.isDead)
					{
						handler.target = warrior.FindNearestEnemyWithFilter(150, u=>true);
					}
				}
				
			}};
		
		updateTargetsByTeam(FightMgr.Instance.listSelfWarriorTeam, enemyWarriors);
		updateTargetsByTeam(enemyWarriors, FightMgr.Instance.listSelfWarriorTeam);
	}

	#region 战斗相关
	/// <summary>
	/// Pauses at once; the coroutine reports the result to a tournament level, grays the screen,
	/// then pauses the level after Waiting seconds.
	/// </summary>
	public virtual void OnGameOver(bool IsCouldRevive, float Waiting = 1f)
	{
		FightMgr.pause = true;
		StartCoroutine(OnGameOverCoroutine(IsCouldRevive, Waiting));
	}

	IEnumerator OnGameOverCoroutine(bool IsCouldRevive, float Waiting)
	{
		var curLevel = LevelLoader.Instance.CurLevel as LevelTournament;
		if (curLevel != null)
		{
			curLevel.OnFinishCombat(isWinner, combatTime);
			curLevel.End();
		}

		GrayEffect.SetEnable(true);


		yield return new WaitForSeconds(Waiting);

		if (curLevel != null)
		{
			curLevel.Pause();
		}

	}

	private CTimer tEnemyHelperSkillCheck = new CTimer();
	
	#endregion

	/// <summary>
	/// A side is beaten when no slot holds a warrior that is alive or reviving, and null slots
	/// count as empty. Self is checked first, so if both sides fall in the same frame the result is
	/// a loss.
	/// </summary>
	void CheckFinish()
	{
		Func<List<Warrior>, List<WarriorCard>, bool> checkFinishByTeam = delegate(List<Warrior> slots, List<WarriorCard> warriorQueue) {
			bool isAllSlotsEmpty = true;
			
			foreach (var slot in slots) {
				if (slot != null) {
					if (!slot.isDead || slot.isRevive) {
						isAllSlotsEmpty = false;
						break;
					}
				}
			}
			
			if (isAllSlotsEmpty) {
				
				return true;
			}
			return false;
		};
		
		if (checkFinishByTeam(FightMgr.Instance.listSelfWarriorTeam, selfWarriorsInQueue)) {
			finished = true;
			isWinner = false;

			combatTime = Time.time - startTime;

			return;
		} else if (checkFinishByTeam(enemyWarriors, enemyWarriorsInQueue)) {

			finished = true;
			isWinner = true;

			combatTime = Time.time - startTime;

			return;
		}
	}

	/// <summary>
	/// Waits for any running action play to end, then plays the KO sequence: camera snap to the
	/// active warrior, 0.6 s at 0.2 speed, a further second, and finally the report to a tournament
	/// level.
	/// </summary>
	IEnumerator FinishStage()
	{
		while (GameMode.isActionPlay) {
			yield return null;
		}

		FightMgr.IsGameOver = true;
		KofJoystickEvent.SetVisible(false);
		mCameraController.IsBreakLimit = true;
		mCameraController.UpdateTargetPosImmediate(FightMgr.Instance.activeWarrior.transform.position);
		
		PveFightBottomPanel.instance.OnKO();
		
		if (LevelScript.Instance != null )
		{
			CameraVibrationHelper.Vibrate(Camera.main, LevelScript.Instance.VibrateOnEnd, false, false);
		}
		
		GameSpeedMgr.SetSpeed(GameSpeedLayer.System, 0.2f);
		yield return new WaitForSeconds(0.6f);
		GameSpeedMgr.SetSpeed(GameSpeedLayer.System, 1);
		
		yield return new WaitForSeconds(1f);

		var curLevel = LevelLoader.Instance.CurLevel as LevelTournament;
		if (curLevel != null)
		{
			curLevel.OnFinishCombat(isWinner, combatTime);
			curLevel.End();
		}

	}

	/// <summary>
	/// True only when every slot on both sides is filled; lists with no slots count as ready.
	/// </summary>
	bool AllReady()
	{
		foreach (var warrior in FightMgr.Instance.listSelfWarriorTeam) {
			if(warrior == null)
			{
				return false;
			}
		}
		foreach (var warrior in enemyWarriors) {
			if(warrior == null)
			{
				return false;
			}
		}
		return true;
	}

	void Update ()
	{
		if (!started) {
			return;
		}

		// E.g. 0.01 s left and a 0.016 s frame clamps to 0, and the next frame takes the else
		// branch.
		if (leftSecs > 0) {
			leftSecs -= Time.deltaTime;
			leftSecs = Mathf.Max(0, leftSecs);
		} else {
			// The finished check keeps an earlier wipe-out result from being overwritten by the
			// timeout.
			if(leftSecs <= 0 && !finished)
			{
				finished = true;
				isWinner = false;
				combatTime = Time.time - startTime;
			}
		}

		if (finished) {
			
			FightMgr.pause = true;

			// finishNotified makes the result report and end sequence run once, though this block
			// runs every frame until the component is disabled.
			if(!finishNotified)
			{
				SetFinishState();

				if(!isWinner)
				{
					OnGameOver(false);
				}
				else
				{
					// Only a win marks the level as no longer started before the KO sequence.
					LevelLoader.Instance.CurLevel.IsStart = false;
					StartCoroutine(FinishStage());

				}

				finishNotified = true;
			}

			if (finishDelay>0f) {
				finishDelay-=Time.deltaTime;
			} else {
				enabled=false;
			}
			return;
		}

		if (FightMgr.Instance != null) {
			if (FightMgr.Instance.activeWarrior != null) {
				// Control passes to the first living self warrior in slot order; if none is alive
				// the active warrior stays, and CheckFinish ends the fight this frame.
				if(FightMgr.Instance.activeWarrior.isDead && !FightMgr.Instance.activeWarrior.isRevive)
				{
					foreach(var warrior in FightMgr.Instance.listSelfWarriorTeam)
					{
						if(warrior != null)
						{
							if(!warrior.isDead)
							{
								FightMgr.Instance.activeWarrior = warrior;
								break;
							}
						}
					}
				}
			}
		}

		//for pvp
		{
			UpdatePvpTargetsInConfusion();
			
			CheckFinish();

			if(mCameraController != null)
			{
				mCameraController.targetPosition = FightMgr.Instance.activeWarrior.transform.position;
			}

			FightMgr.Instance.Run ();

		}
	}

	/// <summary>
	/// Builds parallel arrays of card entry and HP fraction for each non-null warrior, so 300 of
	/// 1200 HP gives 0.25; the last Lua argument is true when time ran out.
	/// </summary>
	public void SetFinishState()
	{
		int count;
		
		var selfWarriorIds = new List<int>();
		var selfWarriorHps = new List<float>();
		count = FightMgr.Instance.listSelfWarriorTeam.Count;
		for (int nIndex = 0; nIndex < count; ++nIndex) {
			var warrior = FightMgr.Instance.listSelfWarriorTeam [nIndex];
			if (warrior != null) {
				selfWarriorIds.Add(warrior.warriorCard.entry);
				selfWarriorHps.Add(warrior.hp / warrior.maxHp);
			}
		}
		
		
		var enemyWarriorIds = new List<int>();
		var enemyWarriorHps = new List<float>();
		for (int nIndex = 0; nIndex < enemyWarriors.Count; ++nIndex) {
			var warrior = enemyWarriors [nIndex];
			if (warrior != null) {
				enemyWarriorIds.Add(warrior.warriorCard.entry);
				enemyWarriorHps.Add(warrior.hp / warrior.maxHp);
			}
		}

		LuaSystem.Instance().CacheCall("SetPvPFinishState", new object[] { isWinner, selfWarriorIds.ToArray(), selfWarriorHps.ToArray(), enemyWarriorIds.ToArray(), enemyWarriorHps.ToArray(),  leftSecs <= 0 });
	}
	
	/// <summary>
	/// Flattens each team's cards in order and skips null cards. When the level is not a tournament
	/// it returns after clearing only the self lists.
	/// </summary>
	private void BuildWarriorAttending()
	{
		selfWarriorsInQueue.Clear();
		selfWarriorsAll.Clear();
		LevelTournament level = LevelLoader.Instance.CurLevel as LevelTournament;
		if (level == null)
		{
			return;
		}
		
		if (FightMgr.Instance.listSelfTeam != null)
		{
			for (int i = 0; i<FightMgr.Instance.listSelfTeam.Count; i++)
			{
				foreach(WarriorCard card in FightMgr.Instance.listSelfTeam[i].warriors)
				{
					if(card == null)
						continue;
					selfWarriorsInQueue.Add(card);
					selfWarriorsAll.Add(card);
					WarriorCombatData data = LevelLoader.Instance.CurLevel.GetWarriorCombatData(card, 1.0f);
				}
			}
		}
		
		// Only the first three cards are sorted: with five cards, entries 3 and 4 keep their team
		// order.
		selfWarriorsInQueue.Sort(0, Mathf.Min(3, selfWarriorsInQueue.Count), actionValueComparer);
		
		enemyWarriorsInQueue.Clear();
		enemyWarriorsAll.Clear();
		if (FightMgr.Instance.listEnemyTeam != null)
		{
			for (int i = 0; i<FightMgr.Instance.listEnemyTeam.Count; i++)
			{
				foreach(WarriorCard card in FightMgr.Instance.listEnemyTeam[i].warriors)
				{
					if(card == null)
						continue;
					enemyWarriorsInQueue.Add(card);
					enemyWarriorsAll.Add(card);
					WarriorCombatData data = LevelLoader.Instance.CurLevel.GetWarriorCombatData(card, 1.0f);
				}
			}
		}
		enemyWarriorsInQueue.Sort(0, Mathf.Min(3, enemyWarriorsInQueue.Count), actionValueComparer);

	}
	
	
	private static WarriorCardActionValueComparer actionValueComparer = new WarriorCardActionValueComparer();
	
	#region WarriorAutoPvpHandler
	/// <summary>
	/// Reuses the warrior's handler component or adds one, so each warrior has at most one from
	/// here.
	/// </summary>
	protected WarriorAutoPvpHandler GetWarriorAutoPvpHandler(Warrior warrior)
	{
		WarriorAutoPvpHandler pvpHandler = warrior.gameObject.GetComponent<WarriorAutoPvpHandler>();
		
		if(pvpHandler == null)
		{
			pvpHandler = warrior.gameObject.AddComponent<WarriorAutoPvpHandler>();
		}
		return pvpHandler;
	}
	#endregion


	#region xk2d
	
	/// <summary>
	/// Finds the unit's side by membership, checking self first, and tells whether any warrior
	/// there has an HP fraction below percent: with 0.3, a teammate at 200 of 1000 gives true. A
	/// unit on neither side gives false.
	/// </summary>
	public bool AnyUnitInTeamHealthBelow(GameUnit unit, float percent) {
		bool anyBelow = false;
		bool inTeam = false;
		foreach (var warrior in FightMgr.Instance.listSelfWarriorTeam)
		{
			if (warrior != null)
			{
				if (unit == warrior) {
					inTeam = true;
				}
				if (warrior.hp / warrior.maxHp < percent)
				{
					anyBelow = true;
				}
			}
		}
		if (inTeam) {
			return anyBelow;
		}
		
		anyBelow = false;
		inTeam = false;
		foreach (var warrior in enemyWarriors)
		{
			if (warrior != null)
			{
				if (unit == warrior) {
					inTeam = true;
				}
				if (warrior.hp / warrior.maxHp < percent)
				{
					anyBelow = true;
				}
			}
		}
		if (inTeam) {
			return anyBelow;
		}
		
		return false;
	}
	

	
	#region 援护相关的逻辑

	/// <summary>
	/// Enemy slot list, indexed like listSelfWarriorTeam; PlaySpawnWarrior adds a null placeholder
	/// per enemy card.
	/// </summary>
	public List<Warrior> enemyWarriors = new List<Warrior> ();
	/// <summary>
	/// PlaySpawnWarrior adds one zero per enemy slot, so this stays as long as enemyWarriors.
	/// </summary>
	public List<int> enemySwitchTimes = new List<int> ();

	#endregion

	#endregion
}
