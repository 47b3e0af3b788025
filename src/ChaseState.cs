/*
 * Moves a ship toward its target until the chosen spell can reach it. Each update first makes sure
 * there is a living target and a usable spell, falling back to CheckState otherwise. It then
 * closes distance, and hands over to SpellState once in range or to TurnState when the target is
 * not straight ahead.
 */
using UnityEngine;

public class ChaseState : BaseState
{
    public override void EnterState()
    {
    }

    public override void UpdateState()
    {
        if (this.ai == null)
        {
            return;
        }
        if (!this.ai.CheckValidEnemy())
        {
            this.ai.SwitchState(AIState.CheckState);
            return;
        }
        if (!this.ai.CheckValidSpell())
        {
            this.ai.SwitchState(AIState.CheckState);
            return;
        }
        Vector3 toTarget = this.ai.target.transform.position - this.ship.transform.position;
        // Beyond the green range the ship heads straight for the target, but the update goes on,
        // so the range and heading checks below still run in the same frame.
        if (toTarget.magnitude > this.ship.greenRange)
        {
            this.ship.RunTo(this.ai.target.transform.position, 0.8f, false);
        }
        float spellRange = this.ship.normalSpells[this.ai.spellIndex].spellRantrge;
        if (toTarget.magnitude < spellRange)
        {
            this.ai.SwitchState(AIState.SpellState);
            return;
        }
        Vector2 rhs = new Vector2(toTarget.x, toTarget.z);
        Vector2 lhs = new Vector2(this.ship.transform.forward.x, this.ship.transform.forward.z);
        float angle = Vector2.Angle(rhs, lhs);
        // With an angleDeviation of 3, the target counts as ahead while the unsigned angle between
        // it and the bow is under 6 degrees.
        bool isAhead = (angle >= 0f && angle < this.ai.angleDeviation * 2f) || (angle >= -360f && angle < -360f + 2f * this.ai.angleDeviation);
        if (!isAhead)
        {
            this.ai.SwitchState(AIState.TurnState);
            return;
        }
        // The run stops 0.4 units inside spell range: at distance 10 with a range of 6 the ship
        // runs 4.4 units along the line to the target.
        float runDistance = toTarget.magnitude - spellRange + 0.4f;
        if (runDistance < 0f)
        {
            return;
        }
        Vector3 endPos = this.ship.transform.position + toTarget.normalized * runDistance;
        this.ship.RunTo(endPos, 0.2f, true);
    }

    public override void ExitState()
    {
    }
}
