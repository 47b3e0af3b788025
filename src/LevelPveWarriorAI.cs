/*
 * Drives a friendly warrior that is not under manual control: companions, and the active warrior
 * while auto-objective mode is on. IdleState is the hub: it chooses a target (the active warrior's
 * target for companions, else a filtered nearest enemy) and a spell. It then hands off to
 * FollowTargetState when the leader is too far or nothing is targeted, to SpellState when in
 * range, to ScapeState when the target is inside the spell's minimum range, or to
 * RunToCreatureDirectTrigger. Each state ends by starting its successor, so one chain runs at a
 * time, sharing target, spellIndex, scapePos and isCanScape. OnFocusChangeTarget replaces the
 * chain with TauntState and TauntSpellState.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;

// 自己除开手动操作的角色
// 也包括自动操作部分，轩辕对峙，剧情战斗，arena等等
public class LevelPveWarriorAI : MonoBehaviour
{
    public bool debugThis = false;

	bool _pause = false;
	
	/// <summary>
	/// Only a change from unpaused to paused calls ResetAI; setting the same value again just
	/// stores it.
	/// </summary>
	public bool pause
	{
		get
		{
			return _pause;
		}
		set
		{
			if (value != _pause)
			{
				if (value == true)
				{
					ResetAI();
				}
			}
			
			_pause = value;
		}
	}
	
	
	
    /// <summary>
    /// When set, this transform replaces the active warrior as the point the unit stays near, and
    /// Start begins with GoIdleState to move toward it.
    /// </summary>
    public Transform followTarget { get; set; }

    WarriorController warriorController;
    GameUnit gameunit;
    float updateTimer;

    GameUnit target;
    public SpellCastRuleBase spellCastRule;

    public bool isInTDStage = false;
    /// <summary>
    /// Leash distance: past it a companion drops a newly found target or walks back; the follow
    /// states use 1 instead while isInTDStage is set.
    /// </summary>
    public float fFollowRange = 4f;

    /// <summary>
    /// Allows one retreat from a too-close target; ScapeState clears it when leaving, and a
    /// completed cast sets it again.
    /// </summary>
    private bool isCanScape = true;
    /// <summary>
    /// Retreat destination; null means none is chosen, and it is kept across ScapeState runs until
    /// one ends by casting.
    /// </summary>
    private Nullable<Vector3> scapePos;
    private CTimer scapeTimer2 = new CTimer();
    /// <summary>
    /// Seconds spent running toward scapePos; after 0.8 the retreat is abandoned and the spell is
    /// cast.
    /// </summary>
    private float scapeTimer = 0f;

    /// <summary>
    /// -1 means no spell is chosen; it is reset after each cast so the next state picks again.
    /// </summary>
    private int spellIndex = -1;

    void Awake()
    {
        // The WarriorController's spell rule, not spellCastRule, is what picks and reports spells
        // in the states below.
        warriorController = NGUITools.AddMissingComponent<WarriorController>(gameObject);
        gameunit = gameObject.GetComponent<GameUnit>();
        if (gameunit == null)
        {
            enabled = false;
            return;
        }
    }

    void Start()
    {
        // Rule components are tried in a fixed order, and DefaultSpellCastRule is added as a last
        // resort, so spellCastRule is set after Start.
        if (spellCastRule == null)
            spellCastRule = GetComponent<SpellCastRuleBase>();

        if (spellCastRule == null)
            spellCastRule = GetComponent<FriendBossSpellCastRule>();

        if (spellCastRule == null)
            spellCastRule = GetComponent<FriendBossSpellCastRule2>();

        if (spellCastRule == null)
            spellCastRule = gameObject.AddComponent<DefaultSpellCastRule>();

        // With fighting disabled no state coroutine starts here; ReStart can start one later.
        if (ControllerPvE.Instance != null)
        {
            if (!ControllerPvE.Instance.isEnableFight)
                return;
        }

        if (followTarget != null)
            StartCoroutine(GoIdleState());
        else
            StartCoroutine(IdleState());
    }

    public void Update() 
    {
		if (pause) {
			return;
		}
		
        updateTimer -= Time.deltaTime;
        if (updateTimer > 0)
            return;

        updateTimer = 0.2f;

    }

    void OnDead()
    {
        StopAllCoroutines();
        this.enabled = false;
    }

    /// <summary>
    /// Re-enables the component that OnDead turned off.
    /// </summary>
    public void ReStart()
    {
        StartCoroutine(IdleState());
        this.enabled = true;
    }

    void OnHostileSpell(GameUnit source) 
    {

    }

    public void ResetAI() 
    {
       
    }

    IEnumerator GoIdleState()
    {
        // Waits until the game is unpaused and no spell runs, issues one move to the follow point,
        // and continues in IdleState without waiting for arrival.
        while ((FightMgr.pause || gameunit.isSpellProcessing))
        {
            yield return null;
        }

        if (followTarget != null)
        {
            gameunit.RunTo(followTarget.position, 0.1f);
        }

        StartCoroutine(IdleState());
    }


    IEnumerator IdleState()
    {
        yield return null;

        while (true)
        {
            // Companions wait while paused; the active warrior ignores pause but acts only while
            // auto-objective mode is on.
            if (gameunit != FightMgr.Instance.activeWarrior && pause)
            {
                yield return null;
                continue;
            }

            if (gameunit == FightMgr.Instance.activeWarrior && FightMgr.autoObjectiveWorking == false)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsFlying() || gameunit.isSpellProcessing)
            {
                yield return null;
                continue;
            }

            if (FightMgr.pause)
            {
                yield return null;
                continue;
            }

            // On game over this loop keeps waiting rather than ending.
            if (FightMgr.IsGameOver)
            {
                yield return null;
                continue;
            }

            Warrior activeWar = FightMgr.Instance.activeWarrior;
            // While the player steers the active warrior with the joystick, its auto target is
            // cleared.
            if (KofJoystickEvent.IsWorking() && gameunit == activeWar)
            {
                target = null;
                yield return null;
                continue;
            }
            else if (gameunit == activeWar && FightMgr.autoObjectiveWorking == false)
            {
                target = null;
                yield return null;
                continue;
            }
            else if (activeWar == null)
            {
                yield return null;
                continue;
            }

            // Companions first adopt whatever the active warrior's controller is targeting before
            // searching on their own.
            if (gameunit != activeWar) {
				if (target == null || target.isDead)
				{
					var wc = activeWar.GetWarriorController();
					
					if (wc != null)
					{
						target = wc.target;
					}
				}
			}
			
            if (target == null || target.isDead)
            {
                // The active warrior in auto-objective mode searches within 100, others only
                // within 6; both filters skip dead units, machine-operated units and creatures of
                // rank 3 or 4.
                if (gameunit.IsSelf() && FightMgr.autoObjectiveWorking)
                {
                    target = gameunit.FindNearestEnemyWithFilter(100f, (u) =>
                    {
                        if (u.isDead)
                            return false;
                        if (u is Creature)
                        {
                            Creature creature = (Creature)u;
                            if (creature.templateData.rank != 3 && creature.templateData.rank != 4)
                                return true;
                            return false;
                        }
                        else if (u is MachineOperatedUnit)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    });
                }
                else
                {
                    target = gameunit.FindNearestEnemyWithFilter(6f, (u) =>
                    {
                        if (u.isDead)
                            return false;
                        if (u is Creature)
                        {
                            Creature creature = (Creature)u;
                            if (creature.templateData.rank != 3 && creature.templateData.rank != 4)
                                return true;
                            return false;
                        }
                        else if (u is MachineOperatedUnit)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    });
                }


                // A target found while the unit is farther than fFollowRange from followTarget is
                // dropped, so the unit returns to its leader first.
                if (followTarget != null)
                {
                    Vector3 direct = followTarget.position - gameunit.transform.position;
                    if (direct.magnitude > fFollowRange)
                    {
                        target = null;
                    }
                }

                if (target != null)
                {
                    // Units of team -1 are not attacked.
                    if (target.team == -1)
                    {
                        target = null;
                        yield return null;
                        continue;
                    }
                }
            }

            if (target != null)
            {
                if (target.invincible)
                {
                    target = null;
                    yield return null;
                    continue;
                }
            }



            // Distance from this unit to its leader: followTarget if set, otherwise the active
            // warrior.
            Vector3 distance = Vector3.zero;
            distance = activeWar.transform.position - gameunit.transform.position;

            if (followTarget != null)
            {
                distance = followTarget.position - gameunit.transform.position;
            }

            // With the leader 12 away, the unit keeps fighting in normal stages (limit 15) but
            // walks back when GameMode.IsInNewCJYX is true (limit 10).
            float backDistance = GameMode.IsInNewCJYX == true ? 10f : 15f;
            if (target == null || target.isDead || distance.magnitude > backDistance)
            {
                // The active warrior with a CreatureDirectTrigger present follows no one and falls
                // through to the spell and trigger checks below.
                if (gameunit.pid == FightMgr.Instance.activeWarrior.pid && CreatureDirectTrigger.Instance != null)
                {

                }
                else
                {
                    StartCoroutine(FollowTargetState());
                    yield break;
                }
            }
            else
            {
                // In follow mode a unit that has a target still keeps within backRange of the
                // leader before fighting.
                if (FightMgr.petBattleOp ==  PET_BATTLE_OP.FOLLOW)
                {
                    float backRange = isInTDStage ? 1 : fFollowRange;
                    if (distance.magnitude > backRange)
                    {
                        // theta in 0..π places the point on the half circle of radius 1 on the
                        // leader's +z side; theta = π/2 gives an offset of (0, 0, 1).
                        float theta = UnityEngine.Random.Range(0f, Mathf.PI);
                        float radius = 1f;
                        Vector3 TargetPos = (followTarget != null ? followTarget.position : activeWar.transform.position) + new Vector3(Mathf.Cos(theta) * radius, 0, Mathf.Sin(theta) * radius);
                        gameunit.RunTo(TargetPos, 0.8f);
                        yield return new WaitForSeconds(0.2f);
                        continue;
                    }
                }
            }

            if (spellCastRule == null)
            {
                yield return null;
                continue;
            }

            if (target != null && target is DamageObject)
            {
                target = null;
                yield return null;
                continue;
            }


            if (spellIndex < 0 || gameunit.Spell(spellIndex).IsCooling())
            {
                // The spell is re-chosen whenever none is set or the chosen one is cooling down.
                spellIndex = warriorController.GetSpellCastRule.SelectAutoSpell(gameunit);
            }

            if (spellIndex >= 0 && target != null)
            {
                float spellRange = 0f;
                float minRange = 0f;
                this.gameunit.TryGetSpellRange(spellIndex, out spellRange, out minRange);
                // A zero minimum or maximum range means the spell has no usable band, so the plain
                // approach-until-in-range path is used.
                bool isUseOld = minRange == 0f || spellRange == 0f;
                if (isUseOld)
                {
                    if (!gameunit.IsTargetInSpellRange(spellIndex, target))
                    {
                        // In follow mode an out-of-range target is not chased; the unit waits for
                        // it to come closer.
                        if (FightMgr.petBattleOp == PET_BATTLE_OP.FOLLOW)
                        {
                            yield return null;
                            continue;
                        }
                        gameunit.RunTo(target.transform.position, 0.8f);
                        yield return null;
                        continue;
                    }

                    StartCoroutine(SpellState(target));
                    yield break;
                }
                else
                {
                    if (!gameunit.IsTargetInSpellRange(spellIndex, target))
                    {
                        if (FightMgr.petBattleOp == PET_BATTLE_OP.FOLLOW)
                        {
                            yield return null;
                            continue;
                        }
                        // The destination lies past the target along the unit-to-target line, at
                        // the band's midpoint distance: unit at (0,0,0), target at (10,0,0),
                        // minRange 2 and spellRange 6 give (14,0,0).
                        Vector3 directPos = target.transform.position + (target.transform.position - gameunit.transform.position).normalized * ((minRange + spellRange) / 2);
                        gameunit.RunTo(directPos, 0.8f);
                        yield return null;
                        continue;
                    }

                    // The target is inside the spell's minimum range, so the unit retreats first,
                    // once per cast cycle as isCanScape allows.
                    if ((target.transform.position - gameunit.transform.position).magnitude < minRange && isCanScape)
                    {
                        StartCoroutine(ScapeState(spellRange, minRange));
                        yield break;
                    }

                    StartCoroutine(SpellState(target));
                    yield break;
                }
            }

            // With no spell or no target, the active warrior heads for the CreatureDirectTrigger
            // instead of idling.
            if (CreatureDirectTrigger.Instance != null && gameunit.pid == FightMgr.Instance.activeWarrior.pid)
            {
                StartCoroutine(RunToCreatureDirectTrigger());
                yield break;
            }

            yield return null;

        }

    }

    IEnumerator RunToCreatureDirectTrigger()
    {

        yield return null;
        if (CreatureDirectTrigger.Instance == null)
        {
            StartCoroutine(IdleState());
            yield break;
        }
        // The trigger's position is read once, so later moves of the trigger are not followed.
        Vector3 targetPos = CreatureDirectTrigger.Instance.transform.position;

        while (true)
        {

            if (gameunit != FightMgr.Instance.activeWarrior && pause)
            {
                yield return null;
                continue;
            }

            if (gameunit == FightMgr.Instance.activeWarrior && FightMgr.autoObjectiveWorking == false)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsFlying() || gameunit.isSpellProcessing)
            {
                yield return null;
                continue;
            }

            if (FightMgr.pause)
            {
                yield return null;
                continue;
            }

            if (FightMgr.IsGameOver)
            {
                yield return null;
                continue;
            }

            Warrior activeWar = FightMgr.Instance.activeWarrior;
            // Joystick input hands control back through IdleState.
            if (KofJoystickEvent.IsWorking() && gameunit == activeWar)
            {
                StartCoroutine(IdleState());
                yield break;
            }
            else if (gameunit == activeWar && FightMgr.autoObjectiveWorking == false)
            {
                target = null;
                yield return null;
                continue;
            }

            Vector3 currentPos = gameunit.transform.position;
            // Matching the height makes the arrival check below horizontal only; arrival means
            // within 1 unit.
            targetPos.y = currentPos.y;
            gameunit.RunTo(targetPos, 0.8f);
            if ((gameunit.transform.position - targetPos).magnitude <= 1)
            {
                StartCoroutine(IdleState());
                yield break;
            }


            yield return null;

        }
    }

    IEnumerator SpellState(GameUnit spellTarget)
    {

        if (gameunit.isSpellProcessing)
        {
            StartCoroutine(IdleState());
            yield break;
        }

        // The spell may have started cooling while waiting, so the rule picks another.
        if (gameunit.Spell(spellIndex).IsCooling())
        {
            spellIndex = warriorController.GetSpellCastRule.SelectAutoSpell(this.gameunit);
        }

        // SelectTarget can replace the requested unit, including a null one passed from
        // ScapeState; an invalid result sends the chain back to IdleState.
        GameUnit realTarget = gameunit.SelectTarget(spellIndex, spellTarget);

        if (!IsValidTarget(realTarget))
        {

            StartCoroutine(IdleState());
            yield break;
        }

        gameunit.Cast(spellIndex, realTarget);
        // Re-arms retreating for the next cycle.
        this.isCanScape = true;
        warriorController.GetSpellCastRule.OnAutoSpellFire(gameunit);

        while (gameunit.isSpellProcessing)
        {
            yield return null;
        }


        spellIndex = -1;
        StartCoroutine(IdleState());
        yield break;
    }


    IEnumerator ScapeState(float spellRange, float minRange)
    {
        yield return null;

        // A retreat point kept from an interrupted retreat is reused, and its running time is not
        // reset.
        if (scapePos == null)
        {
            scapePos = GetScapePos(spellRange, minRange);
            scapeTimer = 0f;
            scapeTimer2.StartUp(2f);
        }

        while (true)
        {
            if (gameunit.IsFlying() || gameunit.isSpellProcessing || gameunit.IsFloating())
            {
                yield return null;
                continue;
            }

            if (FightMgr.pause)
            {
                yield return null;
                continue;
            }

            if (KofJoystickEvent.IsWorking() && gameunit == FightMgr.Instance.activeWarrior)
            {
                StartCoroutine(IdleState());
                yield break;
            }
            // With the target gone, SpellState gets null and relies on SelectTarget to find one,
            // or falls back to IdleState.
            if (target == null)
            {
                StartCoroutine(SpellState(target));
                yield break;
            }

            // Cooling ends the retreat without clearing scapePos, so the next retreat resumes
            // toward the same point.
            if (gameunit.Spell(spellIndex).IsCooling())
            {
                StartCoroutine(IdleState());
                yield break;
            }

            // Each of the three exits below clears the retreat, blocks another until a cast, faces
            // the target and casts: on running over 0.8 s, on arriving within 0.8 of scapePos, or
            // on the target leaving minRange.
            if (scapeTimer > 0.8f)
            {
                isCanScape = false;
                scapePos = null;
                gameunit.FaceTo(target.transform.position);
                StartCoroutine(SpellState(target));
                yield break;
            }
            if (scapePos != null)
            {
                Vector3 leftDistance = (Vector3)scapePos - gameunit.transform.position;
                if (leftDistance.magnitude < 0.8f)
                {
                    isCanScape = false;
                    scapePos = null;
                    gameunit.FaceTo(target.transform.position);
                    StartCoroutine(SpellState(target));
                    yield break;
                }
            }

            if ((gameunit.transform.position - target.transform.position).magnitude > minRange)
            {
                isCanScape = false;
                scapePos = null;
                gameunit.FaceTo(target.transform.position);
                StartCoroutine(SpellState(target));
                yield break;
            }

            if (scapePos != null)
            {
                gameunit.RunTo((Vector3)scapePos, 0.8f);
                // The timer advances only while the unit is being moved, not during flight, spells
                // or pause.
                scapeTimer += Time.deltaTime;
            }
            yield return null;
        }
    }

    IEnumerator FollowTargetState()
    {
        yield return null;

        // backRange is fixed when the state starts.
        float backRange = isInTDStage ? 1f : fFollowRange;
        while (true)
        {
            if (pause || FightMgr.pause)
            {
                yield return null;
                continue;
            }

            Warrior activeWar = FightMgr.Instance.activeWarrior;
            if (activeWar == null)
            {
                yield return null;
                continue;
            }

            Vector3 direct = activeWar.transform.position - gameunit.transform.position;
            if (followTarget != null)
            {
                direct = followTarget.position - gameunit.transform.position;
            }

            // Once within backRange of the leader, the old target is dropped and IdleState
            // searches anew.
            if (direct.magnitude <= backRange)
            {
                target = null;
                StartCoroutine(IdleState());
                yield break;
            }

            // A new random point is picked every frame, so the destination shifts around the
            // leader until the unit arrives.
            float theta = UnityEngine.Random.Range(0f, Mathf.PI);
            float radius = 1f;
            Vector3 TargetPos = (followTarget != null ? followTarget.position : activeWar.transform.position) + new Vector3(Mathf.Cos(theta) * radius, 0, Mathf.Sin(theta) * radius);

            gameunit.RunTo(TargetPos, 0.8f);
            yield return null;
        }


    }

    bool IsValidTarget(GameUnit target)
    {
        return target != null && !target.isDead;

    }

    public void OnStopAI()
    {
        pause = true;
    }

    public void OnResumeAI()
    {
        pause = false;
    }

    /// <summary>
    /// 取得角色走开后的检查位置
    /// </summary>
    /// <returns></returns>
    Vector3 GetScapePos(float spellRange, float minRange)
    {
        // Up to 10 random points are tried on a circle around the target with radius (spellRange +
        // minRange) / 2, for example 4 for ranges 6 and 2.
        Ray ray = new Ray();

        for (int i = 0; i < 10; ++i)
        {
            float angle = UnityEngine.Random.Range(0, 360);
            float x = (spellRange + minRange) / 2 * Mathf.Sin(angle);
            float z = (spellRange + minRange) / 2 * Mathf.Cos(angle);
            // Each candidate is also written to the scapePos field, which ScapeState then
            // overwrites with the returned value.
            scapePos = target.transform.position + new Vector3(x, 0, z);
            ray.origin = (Vector3)scapePos;
            // The first ray starts at the candidate and points away from this unit; a Doodad
            // within 4 units along it rejects the candidate.
            ray.direction = (Vector3)scapePos - gameunit.transform.position;
            RaycastHit hit;
            int layerMask = 1 << LayerMask.NameToLayer("Doodad");
            if (Physics.Raycast(ray, out hit, 4f, layerMask))
            {
                continue;
            }
            // The second ray goes down from 10 above the candidate, and only a candidate with
            // Floor below within 50 units is accepted.
            ray.origin = (Vector3)scapePos + new Vector3(0, 10f, 0);
            ray.direction = -Vector3.up;
            layerMask = 1 << LayerMask.NameToLayer("Floor");
            if (Physics.Raycast(ray, out hit, 50f, layerMask))
            {
                return (Vector3)scapePos;
            }
        }

        // After 10 rejected candidates the unit's own position is returned, so ScapeState finds
        // itself within 0.8 of it and casts at once.
        return gameunit.transform.position;
    }

    /// <summary>
    /// Drops whatever state and spell are running, forces the given target and switches to
    /// TauntState.
    /// </summary>
    public void OnFocusChangeTarget(GameUnit target)
    {
        StopAllCoroutines();
        gameunit.InterruptCurrentSpell();
        this.target = target;
        StartCoroutine(TauntState());
    }

    IEnumerator TauntState()
    {
        yield return null;

        while (true)
        {

            if (gameunit != FightMgr.Instance.activeWarrior && pause)
            {
                yield return null;
                continue;
            }

            if (gameunit == FightMgr.Instance.activeWarrior && FightMgr.autoObjectiveWorking == false)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsFlying() || gameunit.isSpellProcessing)
            {
                yield return null;
                continue;
            }

            if (FightMgr.pause)
            {
                yield return null;
                continue;
            }

            if (FightMgr.IsGameOver)
            {
                yield return null;
                continue;
            }

            Warrior war = FightMgr.Instance.activeWarrior;
            if (war == null)
            {
                yield return null;
                continue;
            }

            // The taunt loop lasts only while gameunit.taunt is set and the forced target is
            // alive.
            if (!gameunit.taunt)
            {
                StartCoroutine(IdleState());
                yield break;
            }

            if (target == null || target.isDead)
            {
                StartCoroutine(IdleState());
                yield break;
            }

            if (spellCastRule == null)
            {
                yield return null;
                continue;
            }


            // Unlike IdleState, a spell is chosen only when none is set; cooling is not checked
            // here.
            if (spellIndex < 0)
            {
                spellIndex = warriorController.GetSpellCastRule.SelectAutoSpell(gameunit);
            }

            if (spellIndex >= 0)
            {

                if (!gameunit.IsTargetInSpellRange(spellIndex, target))
                {
                    if (FightMgr.petBattleOp == PET_BATTLE_OP.FOLLOW)
                    {
                        yield return null;
                        continue;
                    }
                    gameunit.RunTo(target.transform.position, 0.8f);
                    yield return null;
                    continue;
                }

                StartCoroutine(TauntSpellState(target));
                yield break;
            }
            yield return null;
        }
    }

    IEnumerator TauntSpellState(GameUnit spellTarget)
    {

        yield return null;

        // The forced target is cast on directly, without SelectTarget.
        if (!IsValidTarget(spellTarget))
        {
            StartCoroutine(IdleState());
            yield break;
        }

        gameunit.Cast(spellIndex, spellTarget);
        this.isCanScape = true;
        warriorController.GetSpellCastRule.OnAutoSpellFire(gameunit);

        while (gameunit.isSpellProcessing)
        {
            yield return null;
        }

        spellIndex = -1;

        // If the taunt is still set after the cast, the unit loops back to TauntState; otherwise
        // normal behaviour resumes.
        if (gameunit.taunt)
        {
            StartCoroutine(TauntState());
        }
        else
        {
            StartCoroutine(IdleState());
        }
        yield break;
    }

	
}
