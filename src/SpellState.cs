/*
 * Fires the chosen spell at the target, then returns the AI to CheckState. A Default-type ship
 * must first have the target on its beam, and otherwise is sent to TurnSideState.
 */
using UnityEngine;

public class SpellState : BaseState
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
        if (this.ship.shipType == ShipType.Default)
        {
            Vector3 toTarget = this.ai.target.transform.position - this.ship.transform.position;
            Vector2 lhs = new Vector2(toTarget.x, toTarget.z);
            Vector2 forward = new Vector2(this.ship.transform.forward.x, this.ship.transform.forward.z);
            float angle = Vector2.Angle(lhs, forward);
            // With an angleDeviation of 3, an unsigned angle from 87 up to but not including 93
            // degrees counts as broadside.
            bool isBroadside = (angle >= 90f - this.ai.angleDeviation && angle < 90f + this.ai.angleDeviation) || (angle >= -90f - this.ai.angleDeviation && angle < -360f - this.ai.angleDeviation);
            if (!isBroadside)
            {
                this.ai.SwitchState(AIState.TurnSideState);
                return;
            }
        }
        // Ships of any type other than Default cast at once, with no heading check.
        this.ai.SpellCast();
        this.ai.SwitchState(AIState.CheckState);
    }

    public override void ExitState()
    {
    }
}
