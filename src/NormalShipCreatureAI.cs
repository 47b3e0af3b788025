/*
 * Drives the ShipCreature on the same GameObject through a chain of coroutine states, where each
 * state starts the next with StartCoroutine and then ends. Activate resets the chain with
 * StopAllCoroutines and starts it according to BornType: a delayed idle or patrol start, an appear
 * animation, or an empty scene state. From idle or patrol the unit picks a target, then cycles
 * through ChaseState, RuntoState and SpellState until no valid enemy is near, and then falls back
 * to IdleState. curChasingTarget is the state these loops share. Most loops wait without progress
 * while the unit is floating, the fight is paused or the game is over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(ShipCreature))]
public class NormalShipCreatureAI : MonoBehaviour
{
    /// <summary>
    /// Radius in which ChaseState looks for a replacement once the current target is no longer
    /// valid; if none is found there, the unit returns to IdleState.
    /// </summary>
    public float chaseRange = 40;

    /// <summary>
    /// Read only in Activate, so a new value takes effect at the next Activate call.
    /// </summary>
    BORN_TYPE _bornType = BORN_TYPE.Idle;
    public BORN_TYPE BornType
    {
        get { return _bornType; }
        set { _bornType = value; }
    }

    /// <summary>
    /// These three flags record which changes AppearState made to the unit, so that ending the
    /// appear, or a new Activate, undoes only those changes.
    /// </summary>
    bool NeedResetApplyRootMotion = false;
    bool NeedResetInvincible = false;
    bool NeedResetBlob = false;
    /// <summary>
    /// When false, AppearState turns root motion off while the Appear animation plays.
    /// </summary>
    public bool IsAppearApplyRootMotion = true;

    /// <summary>
    /// If set, InitFSM starts PatrolState instead of IdleState.
    /// </summary>
    public PatrolPath patrolPath;

    protected ShipCreature gameunit;

    /// <summary>
    /// Looked up in Start; ChaseState asks it which spell to use against the current target.
    /// </summary>
    public ShipBasicSpellRule spellCastRule;

    /// <summary>
    /// The enemy every state aims at. Idle, patrol, chase and spell states set it; Activate and a
    /// failed search in ChaseState clear it.
    /// </summary>
    public GameUnit curChasingTarget { get; set; }

    /// <summary>
    /// Removes this component when no ShipCreature is present; otherwise caches the spell rule and
    /// starts the state chain through Activate.
    /// </summary>
    protected virtual void Start()
    {
        gameunit = GetComponent<ShipCreature>();
        if (gameunit == null)
        {
            Object.Destroy(this);
            return;
        }

        spellCastRule = GetComponent<ShipBasicSpellRule>();

        Activate();
    }

    /// <summary>
    /// Resets the AI and can be called again to restart it. It clears the target, re-enables the
    /// component, stops movement, undoes an unfinished appear, stops every running state coroutine
    /// and starts the first state for BornType.
    /// </summary>
    public void Activate()
    {
        curChasingTarget = null;

        if (!enabled)
        {
            enabled = true;
        }

        if (gameunit != null)
        {
            gameunit.Stop();
        }

        // An appear still under way is stopped below, so what it changed is put back first.
        if (NeedResetApplyRootMotion)
        {
            gameunit.applyRootMotion = true;
            NeedResetApplyRootMotion = false;
        }
        if (NeedResetInvincible)
        {
            gameunit.invincible = false;
            NeedResetInvincible = false;
        }
        if (NeedResetBlob)
        {
            // NeedResetBlob is only set after AppearState found this child and hid it.
            transform.FindChild("blob").gameObject.SetActive(true);
            NeedResetBlob = false;
        }

        // Stops every coroutine on this component, including any state loop, so the state started
        // below is the only one running.
        StopAllCoroutines();

        // A BornType outside these three starts no state, which leaves the unit stopped.
        if (BornType == BORN_TYPE.Idle)
        {
            if (gameunit != null && gameunit.animator != null)
            {
                gameunit.animator.CrossFade("Idle", 0, 0);
            }

            StartCoroutine(InitFSM());
        }
        else if (BornType == BORN_TYPE.Appear)
        {
            StartCoroutine(AppearState());
        }
        else if (BornType == BORN_TYPE.Scene)
            StartCoroutine(SceneState());
    }

    /// <summary>
    /// Waits half a second, then starts patrolling when a path is assigned and idling otherwise.
    /// </summary>
    protected virtual IEnumerator InitFSM()
    {
        yield return new WaitForSeconds(0.5f);

        if (patrolPath != null)
        {
            StartCoroutine(PatrolState());
        }
        else
        {
            StartCoroutine(IdleState());
        }
    }

    /// <summary>
    /// Hides the blob child, optionally turns off root motion, makes the unit invincible and plays
    /// Appear. Once the clip is no longer current, it restores exactly what it changed and hands
    /// over to IdleState.
    /// </summary>
    IEnumerator AppearState()
    {
        Transform objBlob = transform.FindChild("blob");
        if (objBlob != null)
        {
            objBlob.gameObject.SetActive(false);
            NeedResetBlob = true;
        }

        // Root motion is switched off only when it was on, and the flag records that until the
        // restore step, so it re-enables only what this appear changed.
        if (!IsAppearApplyRootMotion)
        {
            if (gameunit.applyRootMotion)
            {
                gameunit.applyRootMotion = false;
                NeedResetApplyRootMotion = true;
            }
        }

        // Invincibility is granted and flagged only when the unit was not already invincible, so
        // the restore step leaves invincibility set elsewhere in place.
        if (!gameunit.invincible)
        {
            NeedResetInvincible = true;
            gameunit.invincible = true;

        }

        gameunit.animator.CrossFade("Appear", 0, 0);

        yield return new WaitForSeconds(0.5f);
        // Polls each frame until the unit no longer reports Appear as its current animation, or
        // the unit is gone.
        while(gameunit != null && gameunit.IsCurrentAnimationName("Appear", 0, true))
        {
            yield return null;
        }

        if (NeedResetApplyRootMotion)
        {
            gameunit.applyRootMotion = true;
            NeedResetApplyRootMotion = false;
        }

        if (objBlob != null)
        {
            objBlob.gameObject.SetActive(true);
            NeedResetBlob = false;
        }

        if (NeedResetInvincible)
        {
            gameunit.invincible = false;
            NeedResetInvincible = false;
        }

        gameunit.PlayAnimation("Idle");

        StartCoroutine(IdleState());
    }

    IEnumerator SceneState()
    {
        yield return null;
    }

    /// <summary>
    /// After one frame, and each frame after that unless the unit is floating, paused or the game
    /// is over, it finds the nearest enemy within 999 if no target is held. Once there is a target,
    /// the unit turns to face it at once, waits half a second and passes to DistributeState.
    /// </summary>
    IEnumerator IdleState()
    {
        if (gameunit == null)
        {
            Debug.LogError("IdleState gameunit is null");
            yield break;
        }

        yield return null;

        while (true)
        {
            if (gameunit.IsFloating())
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

            if (curChasingTarget == null)
            {
                GameUnit target = gameunit.FindNearestEnemy(999);
                if (target != null)
                {
                    curChasingTarget = target;
                }
            }

            if (curChasingTarget != null)
            {
                gameunit.SetRotationImmediate(Quaternion.LookRotation(curChasingTarget.transform.position - transform.position));

                yield return new WaitForSeconds(0.5f);

                DistributeState();

                yield break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Finds the path point nearest the unit and runs to it. An enemy within 2, or a target that is
    /// already held, ends patrolling early. After arrival, ChaseState takes over.
    /// </summary>
    IEnumerator PatrolState()
    {
        yield return null;
        PatrolTypes patrolType;
        RuntimePatrolPathPoint[] path;
        // The array comes from PatrolPath.InitRuntimePatrolPathPoint, which leaves out points
        // without a Transform.
        patrolPath.GetPatrolPath(out patrolType, out path);

        //find nearest path point.
        int nearestIndex = -1;
        float minDistance = float.MaxValue;
        // Linear search for the closest point: with points 3, 1 and 5 units away, nearestIndex
        // ends at 1.
        for (int i = 0; i < path.Length; ++i)
        {
            RuntimePatrolPathPoint point = path[i];

            float distance = (point.position - transform.position).magnitude;

            if (distance < minDistance)
            {
                nearestIndex = i;
                minDistance = distance;
            }
        }

        // Stays -1 only when the path has no points; the unit then idles instead.
        if (nearestIndex == -1)
        {
            StartCoroutine(IdleState());
            yield break;
        }

        int currIndex = nearestIndex;

        bool inverted = false;

        // Advances currIndex according to the patrol type. The lambda captures currIndex and
        // inverted, so it updates the patrol's own variables. PingPong on 4 points, starting from
        // index 0, goes 1, 2, 3, flips at 3, then goes 2, 1, 0 and flips again. Cycle going
        // forward wraps through the modulo, from 3 to 0. RndPoint picks a random index other than
        // the current one, so a one-point path stays put.
        System.Action MoveNextPoint = () =>
        {
            //next patrol point.
            if (patrolType == PatrolTypes.PingPong)
            {
                if (inverted)
                {
                    currIndex = (currIndex - 1) % path.Length;

                    if (currIndex == 0)
                    {
                        //invert!
                        inverted = !inverted;
                    }
                }
                else
                {
                    currIndex = (currIndex + 1) % path.Length;

                    if (currIndex == path.Length - 1)
                    {
                        //invert!
                        inverted = !inverted;
                    }
                }
            }
            else if (patrolType == PatrolTypes.Cycle)
            {
                if (inverted)
                {
                    currIndex = (currIndex - 1) % path.Length;
                }
                else
                {
                    currIndex = (currIndex + 1) % path.Length;
                }
            }
            else if (patrolType == PatrolTypes.RndPoint)
            {
                List<int> otherIndices = new List<int>();
                for (int i = 0; i < path.Length; ++i)
                {
                    if (i == currIndex)
                        continue;
                    otherIndices.Add(i);
                }

                if (otherIndices.Count > 0)
                {
                    currIndex = otherIndices[UnityEngine.Random.Range(0, otherIndices.Count)];
                }

            }
        };



        // In a multiplayer level with normal creature AI switched off, patrolling ends here and no
        // further state is started.
        if (LevelBase.IsMultiPlayerLevel() && !LevelBase.IsNormalCreatureAIOn)
            yield break;

        while (true)
        {
            if (gameunit.IsFloating())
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

            GameUnit target = gameunit.FindNearestEnemy(2); //absolutely ignore scan range.
            if (target != null || curChasingTarget != null)
            {
                if (target != null)
                {
                    curChasingTarget = target;
                }
                // The new target from the scan takes priority over the held one; either way the
                // unit turns to it before chasing.
                gameunit.SetRotationImmediate(Quaternion.LookRotation(curChasingTarget.transform.position - transform.position));

                StartCoroutine(ChaseState());
                yield break;
            }

            Vector3 currPos = path[currIndex].position;

            if (LevelBase.IsMultiPlayerLevel() && !LevelBase.IsNormalCreatureAIOn)
            {
                yield return null;
            }
            else
            {
                gameunit.RunTo(currPos, 0.4f, true);
            }

            yield return new WaitForSeconds(0.5f);

            // Arrival is checked half a second after each move order. On arrival the loop exits
            // into ChaseState, which idles if no valid enemy is within chaseRange.
            bool arrived = gameunit.CheckPosition(currPos);

            if (arrived)
            {
                break;
            }

            yield return null;
        }

        StartCoroutine(ChaseState());
    }

    /// <summary>
    /// Waits until the unit can act, meaning it is not floating, paused, in a running spell, a
    /// weakened boss, or under an unexpired hit timer. It then picks the spell's target, casts,
    /// waits for the spell to finish and returns to chasing.
    /// </summary>
    IEnumerator SpellState(int spellIndex)
    {
        yield return null;

        while (true)
        {
            if (gameunit.IsFloating())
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

            if (gameunit.isSpellProcessing)
            {
                yield return null;
                continue;
            }

            if ((gameunit.IsBoss && gameunit.isWeak))
            {
                yield return null;
                continue;
            }

            // An active hit timer blocks the cast until it reports time-out; an inactive timer
            // lets the cast go ahead at once.
            if (gameunit.BehitTimer.IsActive())
            {
                if (gameunit.BehitTimer.IsTimeOut())
                {
                    break;
                }
                else
                {
                    yield return null;
                    continue;
                }
            }

            break;
        }

        GameUnit spellTarget = gameunit.SelectTarget(spellIndex, curChasingTarget);

        if (GameUnit.IsEnemy(spellTarget, gameunit))
        {
            curChasingTarget = spellTarget;
        }

        if (GameUnit.IsEnemy(spellTarget, gameunit))
        {
            // WarriorAutoObjectiveHandler.OnHostileSpell receives this message and records the
            // attacker; DontRequireReceiver means targets without a handler cause no error.
            spellTarget.SendMessage("OnHostileSpell", gameunit, SendMessageOptions.DontRequireReceiver);
        }

        gameunit.Cast(spellIndex, spellTarget);

        // Polling isSpellProcessing means chasing resumes only after the cast has finished.
        while (gameunit.isSpellProcessing)
        {
            yield return null;
        }

        DistributeState();
    }

    /// <summary>
    /// The single point where the idle and spell states hand control back; it always starts
    /// ChaseState.
    /// </summary>
    void DistributeState()
    {
        StartCoroutine(ChaseState());
    }

    /// <summary>
    /// Each frame, after the guards and after any running spell ends, it makes sure a valid target
    /// exists, either by switching to the nearest enemy within chaseRange or by going idle. It then
    /// asks the spell rule for a spell. A spell that is still cooling makes it wait. If the target
    /// is out of range, the unit either turns toward it or runs closer through RuntoState. A ready
    /// spell in range starts SpellState.
    /// </summary>
    IEnumerator ChaseState()
    {
        yield return null;

        while (true)
        {
            if (gameunit.IsFloating())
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


            if ((gameunit.IsBoss && gameunit.isWeak))
            {
                yield return null;
                continue;
            }

            if (gameunit.BehitTimer.IsActive() && !gameunit.BehitTimer.IsTimeOut())
            {
                yield return null;
                continue;
            }

            //2.check attack.
            while (gameunit.isSpellProcessing)
            {
                yield return null;
            }

            // IsValidTarget rejects null, dead and invincible units.
            if (!IsValidTarget(curChasingTarget))
            {
                //maybe exchange target, search nearby.
                GameUnit target = gameunit.FindNearestEnemy(chaseRange);
                if (target != null)
                {
                    curChasingTarget = target;

                    //先转身
                    gameunit.FaceTo(target.transform.position);
                    // After switching targets, the unit turns to the new one first and re-checks
                    // everything on the next frame.
                    yield return null;
                    continue;
                }
                else
                {
                    curChasingTarget = null;

                    StartCoroutine(IdleState());
                    yield break;
                }
            }

            if (curChasingTarget == null)
            {
                yield return null;
                continue;
            }

            // -1 means the rule offers no spell for this target, so the loop waits a frame.
            int spellIndex = spellCastRule.SelectAutoSpell(curChasingTarget);
            if (spellIndex == -1)
            {
                yield return null;
                continue;
            }
            // A spell that is still cooling keeps the unit where it is, even when the target is
            // out of range.
            if (gameunit.normalSpells != null && gameunit.normalSpells[spellIndex] != null && gameunit.normalSpells[spellIndex].IsCooling())
            {
                yield return null;
                continue;
            }

            if (!gameunit.IsTargetInSpellRange(spellIndex, curChasingTarget))
            {
                float spellRange = gameunit.normalSpells[spellIndex].spellRantrge;
                float dis = (curChasingTarget.transform.position - transform.position).magnitude;
                // Here the range test failed even though the straight-line distance is below
                // spellRantrge, so the unit only turns toward the target, skipping the turn when
                // the distance is zero, and waits.
                if (dis < spellRange)
                {
                    if (dis > 0)
                    {
                        gameunit.SetRotationImmediate(Quaternion.LookRotation(curChasingTarget.transform.position - transform.position));
                    }

                    yield return null;
                    continue;
                }
                else
                {
                    // Runs just far enough to end 0.4 inside the spell range. With dis 10 and
                    // spellRantrge 6, it moves 4.4 toward the target and stops 5.6 away.
                    float moveRange = dis - spellRange + 0.4f;

                    Vector3 targetPos = this.transform.position + (curChasingTarget.transform.position - transform.position)/dis * moveRange;
                    // targetPos is fixed here, so a target that moves afterwards is only followed
                    // again once ChaseState resumes.
                    System.Func<bool> checkOver = () =>
                    {
                        return curChasingTarget == null || (targetPos - transform.position).magnitude < 0.3f;
                    };

                    StartCoroutine(RuntoState(targetPos, checkOver, 0));
                    yield break;
                }
            }

            if (spellIndex != -1)
            {
                //spell[index] is ready
                // make effect.
                StartCoroutine(SpellState(spellIndex));
                yield break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Issues one RunTo order, then each frame after the same guards tests checkOver. When the test
    /// passes, it resumes ChaseState directly for overState 0, or through DistributeState
    /// otherwise; both paths start ChaseState. Until then it also waits out any running spell.
    /// </summary>
    IEnumerator RuntoState(Vector3 targetPos, System.Func<bool> checkOver, int overState = 0 /* 0=>ChaseState, other=>DistributeState */)
    {

        gameunit.RunTo(targetPos, 0.2f, true);

        while (true)
        {
            if (gameunit.IsFloating())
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

            if ((gameunit.IsBoss && gameunit.isWeak))
            {
                yield return null;
                continue;
            }

            if (gameunit.BehitTimer.IsActive() && !gameunit.BehitTimer.IsTimeOut())
            {
                yield return null;
                continue;
            }

            if (checkOver())
            {
                if (overState == 0)
                {
                    //continue on chase state.
                    StartCoroutine(ChaseState());
                }
                else
                {
                    DistributeState();
                }

                yield break;
            }
            else
            {
                while (gameunit.isSpellProcessing)
                {
                    yield return null;
                }

                yield return null;
            }
        }
    }

    /// <summary>
    /// True only for a non-null target that is neither dead nor invincible.
    /// </summary>
    private bool IsValidTarget(GameUnit target)
    {
        if (target == null)
        {
            return false;
        }

        if (target.isDead)
        {
            return false;
        }

        if (target.invincible)
        {
            return false;
        }

        return true;
    }
}
