/*
 * Drives a ship whose live target is within blue range. It hands control elsewhere when the target
 * dies or moves out of range. Otherwise it eases speed toward the blue cruise speed, casts a ready
 * spell if the target is in range, and yaws a bounded step each frame while moving forward.
 */
using UnityEngine;

public class InnerBlueCircleState : BaseState
{
    public override void EnterState()
    {
    }

    public override void UpdateState()
    {
        // A missing or dead target sends control to the check state, which is left to find a new
        // one.
        if (this.ai.target == null || this.ai.target.isDead)
        {
            this.ai.SwitchState(AIState.CheckState);
            return;
        }
        // The same rings as the green circle state, checked outermost first so a target beyond
        // green range never lands in the blue-to-green band.
        Vector3 toTarget = this.ai.target.transform.position - this.ship.transform.position;
        if (toTarget.magnitude > this.ship.greenRange)
        {
            this.ai.SwitchState(AIState.State_IsInGreenRange);
            return;
        }
        if (toTarget.magnitude > this.ship.blueRange)
        {
            this.ai.SwitchState(AIState.InnerGreenRange);
            return;
        }
        // Eases speed toward maxSpeed times blueSpeedRate by acceleration per second; with
        // maxSpeed 10 and rate 0.4 it settles near 4.
        if (this.ship.MoveSpeed > this.ship.maxSpeed * this.ship.blueSpeedRate)
        {
            this.ship.MoveSpeed -= Time.deltaTime * this.ship.acceleration;
        }
        else if (this.ship.MoveSpeed < this.ship.maxSpeed * this.ship.blueSpeedRate)
        {
            this.ship.MoveSpeed += Time.deltaTime * this.ship.acceleration;
        }
        Vector2 rhs = new Vector2(toTarget.x, toTarget.z);
        Vector2 forward = new Vector2(this.ship.transform.forward.x, this.ship.transform.forward.z);
        // The cast comes before turning. SpellCast sets spellIndex to -1, so the next
        // CheckValidSpell call picks a fresh spell.
        if (this.ai.CheckValidSpell() && this.ai.IsSpellRange())
        {
            this.ai.SpellCast();
        }
        if (Vector2.Dot(rhs, forward) > 0f)
        {
            float angleToRight = Vector3.Angle(toTarget, this.ship.transform.right);
            if (angleToRight > this.ship.rotateSpeed * Time.deltaTime)
            {
                // This yaws by a full step of rotateSpeed times deltaTime. With rotateSpeed 90 and
                // deltaTime 0.02, that is 1.8 degrees.
                this.ship.transform.Rotate(Vector3.up * this.ship.rotateSpeed * Time.deltaTime);
            }
            else
            {
                // When the remaining angle is smaller than one step, the ship rotates by just that
                // angle instead of a full step.
                this.ship.transform.Rotate(Vector3.up * angleToRight);
            }
        }
        else
        {
            float angleToLeft = Vector3.Angle(toTarget, -this.ship.transform.right);
            if (angleToLeft > this.ship.rotateSpeed * Time.deltaTime)
            {
                // This mirrors the right-hand case with a negative yaw about the up axis.
                this.ship.transform.Rotate(Vector3.up * this.ship.rotateSpeed * Time.deltaTime * -1f);
            }
            else
            {
                this.ship.transform.Rotate(Vector3.up * angleToLeft * -1f);
            }
        }
        // The target point is one unit along the heading just set, so the turn above decides the
        // path.
        this.ship.RunTo(this.ship.transform.position + this.ship.transform.forward, 0.8f, false);
    }

    public override void ExitState()
    {
    }
}
