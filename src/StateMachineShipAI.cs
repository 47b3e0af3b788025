/*
 * Drives a ship's AI as a state machine whose states are looked up by integer id in mapStates.
 * Update runs the current state's UpdateState each frame unless no state is set, the AI is off,
 * the fight is paused or over, or a spell is in progress. States call back into it to validate the
 * target and spell, cast, and switch state. SwitchState runs the old state's exit before the new
 * one's entry. RuntoDest and CallStay let outside code push the AI into running or stopping.
 */
using System.Collections.Generic;
using UnityEngine;

public class StateMachineShipAI : MonoBehaviour
{
    private bool _isEnableAI;

    public Ship gameunit;

    protected SpellCastRuleBase spellCastRule;

    protected CTimer timerAttack = new CTimer();

    protected Dictionary<int, BaseState> mapStates = new Dictionary<int, BaseState>();

    /// <summary>
    /// A value of -1 means no state has been entered yet, and Update does nothing until SwitchState
    /// sets one.
    /// </summary>
    protected int curStateType = -1;

    protected int lastStateType = -1;

    /// <summary>
    /// Angular tolerance in degrees that the states use to judge whether a target is ahead or
    /// abeam.
    /// </summary>
    public float angleDeviation = 3f;

    public bool isEnableAI
    {
        get
        {
            return this._isEnableAI;
        }
        set
        {
            this._isEnableAI = value;
        }
    }

    /// <summary>
    /// A value of -1 means no spell is selected; SpellCast resets it to this.
    /// </summary>
    public int spellIndex { get; set; }

    public Ship target { get; set; }

    public Vector3? destPos { get; private set; }

    public Ship callStaySource { get; set; }

    protected virtual void Start()
    {
    }

    public void OnEnableAi(bool isEnableAi)
    {
        this.isEnableAI = isEnableAi;
        // Enabling always restarts from CheckState, whatever state was current before.
        if (this.isEnableAI)
        {
            this.SwitchState(AIState.CheckState);
        }
    }

    private void OnDead()
    {
        // Disabling the component stops Update, so no further state updates run.
        base.enabled = false;
    }

    private void Update()
    {
        if (this.curStateType == -1)
        {
            return;
        }
        if (!this.isEnableAI)
        {
            return;
        }
        if (FightMgr.pause)
        {
            return;
        }
        if (FightMgr.IsGameOver)
        {
            return;
        }
        if (this.gameunit.isSpellProcessing)
        {
            return;
        }
        if (this.mapStates.ContainsKey(this.curStateType))
        {
            this.mapStates[this.curStateType].UpdateState();
        }
    }

    public void SelectNextSpell()
    {
        this.spellIndex = this.spellCastRule.SelectAutoSpell(this.gameunit);
    }

    public bool CheckValidEnemy()
    {
        if (this.target == null || this.target.isDead)
        {
            // A missing or dead target is replaced by the nearest living enemy within 999 units,
            // which can also be none.
            this.target = (this.gameunit.FindNearestEnemyWithFilter(999f, (GameUnit u) => !u.isDead) as Ship);
        }
        return this.target != null && !this.target.isDead;
    }

    public bool CheckValidSpell()
    {
        // A negative index or a spell still cooling down causes the spell cast rule to pick again;
        // the result is false only when that rule yields -1.
        if (this.spellIndex < 0 || this.gameunit.Spell(this.spellIndex).IsCooling())
        {
            this.SelectNextSpell();
        }
        return this.spellIndex != -1;
    }

    public bool IsSpellRange()
    {
        if (this.spellIndex == -1)
        {
            return false;
        }
        NormalParabolaSpell normalParabolaSpell = this.gameunit.Spell(this.spellIndex) as NormalParabolaSpell;
        // Only NormalParabolaSpell spells are range-checked; any other spell type reports false.
        return normalParabolaSpell != null && normalParabolaSpell.IsTargetInRange(this.target);
    }

    public void SwitchState(int nextState)
    {
        // Switching to the current state is allowed and runs that state's exit and then its entry.
        this.lastStateType = this.curStateType;
        this.curStateType = nextState;
        if (this.mapStates.ContainsKey(this.lastStateType))
        {
            this.mapStates[this.lastStateType].ExitState();
        }
        if (this.mapStates.ContainsKey(this.curStateType))
        {
            this.mapStates[this.curStateType].EnterState();
        }
    }

    public void SwitchLastState()
    {
        // This swaps the current and previous states, so calling it twice returns to where it
        // started. It does nothing if the previous id is not registered, and an unregistered
        // current id is left without an exit.
        if (this.mapStates.ContainsKey(this.lastStateType))
        {
            int previousState = this.lastStateType;
            this.lastStateType = this.curStateType;
            this.curStateType = previousState;
            if (this.mapStates.ContainsKey(this.lastStateType))
            {
                this.mapStates[this.lastStateType].ExitState();
            }
            this.mapStates[this.curStateType].EnterState();
        }
    }

    public void SpellCast()
    {
        // After casting, the rule is told a spell fired and the index is cleared. The next
        // CheckValidSpell therefore selects a fresh spell.
        this.gameunit.Cast(this.spellIndex, this.target);
        this.spellCastRule.OnAutoSpellFire(this.gameunit);
        this.spellIndex = -1;
    }

    public bool IsNearEnemy()
    {
        // This needs a target and a valid spellIndex, since it indexes normalSpells directly.
        Vector3 toTarget = this.target.transform.position - base.transform.position;
        float spellRantrge = this.gameunit.normalSpells[this.spellIndex].spellRantrge;
        return toTarget.magnitude < spellRantrge;
    }

    public void RuntoDest(Vector3 dest)
    {
        // The destination is stored even while the AI is disabled, but the switch to Runto happens
        // only when it is enabled.
        this.destPos = new Vector3?(dest);
        if (this.isEnableAI)
        {
            this.SwitchState(AIState.Runto);
        }
    }

    public void CallStay(Ship source)
    {
        // A repeated stay call while already stayed is ignored, so the halt keeps the speed
        // captured on first entry.
        if (this.curStateType == AIState.CallStayed)
        {
            return;
        }
        this.callStaySource = source;
        this.SwitchState(AIState.CallStayed);
    }
}
