/*
 * Turns the ship until its target sits abeam, then returns the AI to whatever state it was in
 * before.
 */
using UnityEngine;

public class TurnSideState : BaseState
{
    public override void EnterState()
    {
    }

    public override void UpdateState()
    {
        // Losing the target sends the AI back to CheckState without turning.
        if (this.ai.target == null)
        {
            this.ai.SwitchState(AIState.CheckState);
            return;
        }
        Vector3 toTarget = this.ai.target.transform.position - this.ship.transform.position;
        Vector2 lhs = new Vector2(toTarget.x, toTarget.z);
        Vector2 forward = new Vector2(this.ship.transform.forward.x, this.ship.transform.forward.z);
        float angle = Vector2.Angle(lhs, forward);
        bool isBroadside = (angle >= 90f - this.ai.angleDeviation && angle < 90f + this.ai.angleDeviation) || (angle >= -90f - this.ai.angleDeviation && angle < -90f + this.ai.angleDeviation);
        if (isBroadside)
        {
            // Rotation stops and SwitchLastState resumes the state that asked for the turn, such
            // as SpellState.
            this.ship.StopRotate();
            this.ai.SwitchLastState();
            return;
        }
        // The ship turns at rotateSpeed degrees a second, right while the target is ahead and left
        // while it is behind, until the target sits abeam.
        if (Vector2.Dot(lhs, forward) > 0f)
        {
            // The goal is rebuilt each frame to lie 90 degrees off the current heading. A fraction
            // of rotateSpeed/90 × deltaTime therefore turns rotateSpeed × deltaTime degrees, for
            // example 45 × 0.02 = 0.9 degrees.
            this.ship.SetRotationImmediate(Quaternion.Slerp(this.ship.transform.rotation, Quaternion.LookRotation(this.ship.transform.right), this.ship.rotateSpeed / 90f * Time.deltaTime));
        }
        else
        {
            this.ship.SetRotationImmediate(Quaternion.Slerp(this.ship.transform.rotation, Quaternion.LookRotation(-this.ship.transform.right), this.ship.rotateSpeed / 90f * Time.deltaTime));
        }
    }

    public override void ExitState()
    {
    }
}
