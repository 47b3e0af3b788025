/*
 * Turns a ship to face its AI target, then goes back to the state that was active before. On entry
 * it either returns at once or snaps its rotation toward the target. Each update only rechecks
 * alignment and returns when the facing test passes.
 */
using UnityEngine;

public class TurnState : BaseState
{
    public override void EnterState()
    {
        // ai.target is read with no null check here, so a target must be set before switching to
        // this state.
        Vector3 toTarget = this.ai.target.transform.position - this.ship.transform.position;
        Vector2 lhs = new Vector2(toTarget.x, toTarget.z);
        Vector2 forward = new Vector2(this.ship.transform.forward.x, this.ship.transform.forward.z);
        float angle = Vector2.Angle(lhs, forward);
        // If the ship is already aligned on entry, it goes straight back to the previous state.
        // Otherwise it snaps to face the target in one step.
        bool isFacing = (angle >= 0f && angle < this.ai.angleDeviation * 2f) || (angle >= -360f && angle < -360f + 2f * this.ai.angleDeviation);
        if (isFacing)
        {
            this.ai.SwitchLastState();
        }
        else
        {
            // LookRotation takes the full 3D offset, so a height difference also pitches the ship.
            this.ship.SetRotationImmediate(Quaternion.LookRotation(toTarget));
        }
    }

    public override void UpdateState()
    {
        Vector3 toTarget = this.ai.target.transform.position - this.ship.transform.position;
        Vector2 lhs = new Vector2(toTarget.x, toTarget.z);
        Vector2 forward = new Vector2(this.ship.transform.forward.x, this.ship.transform.forward.z);
        float angle = Vector2.Angle(lhs, forward);
        // This is the same facing test as on entry. With angleDeviation 3, any angle under 6
        // degrees counts as facing.
        bool isFacing = (angle >= 0f && angle < this.ai.angleDeviation * 2f) || (angle >= -360f && angle < -360f + 2f * this.ai.angleDeviation);
        if (isFacing)
        {
            this.ai.SwitchLastState();
        }
    }

    public override void ExitState()
    {
    }
}
