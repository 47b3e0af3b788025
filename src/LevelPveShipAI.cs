/*
 * Runs a ship's AI as a chain of coroutines. IdleState picks a spell and the nearest enemy, and
 * RuntoState closes to spell range. TurnState then rotates the ship until the target lies off its
 * side, and SpellState casts and returns to IdleState. Each state starts its successor and ends,
 * so one chain runs at a time, with target and spellIndex carrying the choice between states.
 * Nothing acts until the unit's onBattleBegin event sets isEnableAI, and OnDead stops the chain.
 */
using UnityEngine;
using System.Collections;

public class LevelPveShipAI : StateMachineShipAI
{
    private GameUnit target;
    /// <summary>
    /// -1 means no spell is chosen; IdleState selects one whenever it is negative or the chosen
    /// spell is cooling down, and SpellState resets it after each cast.
    /// </summary>
    private int spellIndex = -1;

    void Awake()
    {
        // Without a Ship component the AI turns itself off and never subscribes to onBattleBegin.
        gameunit = gameObject.GetComponent<Ship>();
        if (gameunit == null)
        {
            enabled = false;
            return;
        }
        gameunit.onBattleBegin += onBattleBegin;
    }

    void onBattleBegin()
    {
        isEnableAI = true;
    }

    void Start()
    {

        spellCastRule = GetComponent<ShipBasicSpellRule>();
        // If no ShipBasicSpellRule is present, no state coroutine is started.
        if (this.gameunit == null || this.spellCastRule == null)
            return;


        StartCoroutine(IdleState());
    }

    void OnDead()
    {
        StopAllCoroutines();
        this.enabled = false;
    }

    IEnumerator TurnState()
    {
        if (target == null)
        {
            StartCoroutine(IdleState());
            yield break;
        }
        Vector3 directTarget = target.transform.position - transform.position;
        Vector2 v2cDirect = new Vector2(directTarget.x, directTarget.z);
        Vector2 v2cForward = new Vector2(this.transform.forward.x, this.transform.forward.z);
        // The angle is measured in the horizontal plane between the ship's forward and the
        // direction to the target, ignoring height.
        float angle = Vector2.Angle(v2cDirect, v2cForward);

        #region 这里把船的逻辑搞成这样的 船的面朝左右两边的方向都可以打击 这里控制角度在不断更新的情况下 角度在适合的范围之内就停下来  一旦不适合就转着走

        // A target straight to the side gives 90, inside the band, so the ship fires at once; a
        // target dead ahead gives 0, so the ship keeps turning until the angle reaches 70 to 110.
        bool isSuitable = (angle > 70f && angle < 110f) || (angle < -70f && angle > -110f);
        if (isSuitable)
        {
            StartCoroutine(SpellState());
            yield break;
        }
        else
        {
            while (!isSuitable)
            {
                // Turns toward the ship's own right side at rotateSpeed degrees a second, until the
                // target falls inside the broadside band.
                gameunit.gameObject.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(transform.right), gameunit.rotateSpeed / 90f * Time.deltaTime);
                // The target's position is re-read each frame, so a moving target can enter or
                // leave the band while the ship turns.
                directTarget = target.transform.position - transform.position;
                v2cDirect = new Vector2(directTarget.x, directTarget.z);
                v2cForward = new Vector2(this.transform.forward.x, this.transform.forward.z);
                angle = Vector2.Angle(v2cDirect, v2cForward);
                isSuitable = (angle > 70f && angle < 110f) || (angle < -70f && angle > -110f);
                yield return null;
            }
        }
        #endregion
        StartCoroutine(SpellState());
    }

    IEnumerator IdleState()
    {
        yield return null;

        while (true)
        {
            if (this.isEnableAI == false)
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
                // On game over this coroutine ends without starting another state, which stops the
                // ship's AI.
                yield break;
            }

            if (spellIndex < 0 || gameunit.Spell(spellIndex).IsCooling())
            {
                spellIndex = spellCastRule.SelectAutoSpell(gameunit);
            }


            // The target is the nearest living enemy; without one the ship waits.
            if (target == null || target.isDead)
            {
                target = gameunit.FindNearestEnemy(999f);
            }

            // Only when both a spell and a target exist does the loop end; the range check below
            // then chooses between approaching and turning.
            if (spellIndex >= 0 && target != null)
            {
                break;
            }   

            yield return null;
        }

        if (!this.gameunit.IsTargetInSpellRange(this.spellIndex, this.target))
        {
            StartCoroutine(RuntoState());
            yield break;
        }

        StartCoroutine(TurnState());


        yield break;
    }

    IEnumerator RuntoState()
    {
        while (true)
        {
            if (this.isEnableAI == false)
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
                yield break;
            }

            if (!gameunit.IsTargetInSpellRange(this.spellIndex, this.target))
            {
                // The move is reissued every frame until IsTargetInSpellRange succeeds.
                gameunit.RunTo(target.transform.position, 0.8f, false);
            }
            else
            {
                // In range: stop, then turn the broadside to the target.
                gameunit.Stop();
                StartCoroutine(TurnState());
                yield break;
            }


            yield return null;
        }
    }

    IEnumerator SpellState()
    {
        // timerAttack is started with attackFrequency before each cast, so the next cast waits
        // here until that timer finishes.
        while (this.timerAttack.isTiming)
        {
            yield return null;
        }

        // If a spell started meanwhile, this cast is skipped and the chain returns to idle.
        if (gameunit.isSpellProcessing)
        {
            StartCoroutine(IdleState());
            yield break;
        }

        timerAttack.StartUp(gameunit.attackFrequency);
        // SelectTarget may return a different unit from the one the ship turned toward; its result
        // is what gets cast on.
        GameUnit realTarget = gameunit.SelectTarget(spellIndex, target);

        gameunit.Cast(spellIndex, realTarget);
        spellCastRule.OnAutoSpellFire(gameunit);

        while (gameunit.isSpellProcessing)
            yield return null;

        // Clearing the index makes the next IdleState pick a fresh spell.
        spellIndex = -1;
        StartCoroutine(IdleState());
        yield break;

    }



}
