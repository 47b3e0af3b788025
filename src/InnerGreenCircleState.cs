/*
 * Steers a ship around its target while the target sits between the blue and green ranges, handing
 * over to other states when the target leaves that band or dies. Each frame it moves speed toward
 * a set fraction of the maximum and casts when a spell is ready and in range. It turns by one
 * frame's rotation step, then pushes one unit along the new heading.
 */
using UnityEngine;

public class InnerGreenCircleState : BaseState
{
    public override void EnterState()
    {
    }

    public override void UpdateState()
    {
        if (ai.target == null || ai.target.isDead)
        {
            ai.SwitchState(AIState.CheckState);
            return;
        }
        Vector3 toTarget = ai.target.transform.position - this.ship.transform.position;
        if (toTarget.magnitude < this.ship.blueRange)
        {
            ai.SwitchState(AIState.InnerBlueRange);
            return;
        }
        if (toTarget.magnitude > this.ship.greenRange)
        {
            ai.SwitchState(AIState.State_IsInGreenRange);
            return;
        }
        // Speed changes by acceleration per second toward maxSpeed times greenSpeedRate, for
        // example a maximum of 10 at rate 0.5 gives 5; a frame's step can overshoot slightly and
        // is pulled back next frame.
        if (this.ship.MoveSpeed > this.ship.maxSpeed * this.ship.greenSpeedRate)
        {
            this.ship.MoveSpeed -= Time.deltaTime * this.ship.acceleration;
        }
        else if (this.ship.MoveSpeed < this.ship.maxSpeed * this.ship.greenSpeedRate)
        {
            this.ship.MoveSpeed += Time.deltaTime * this.ship.acceleration;
        }
        Vector2 rhs = new Vector2(toTarget.x, toTarget.z);
        Vector2 forward = new Vector2(this.ship.transform.forward.x, this.ship.transform.forward.z);
        if (ai.CheckValidSpell() && ai.IsSpellRange())
        {
            ai.SpellCast();
        }
        // A positive dot product means the target is in front. The ship then turns right until the
        // target lies along its right side; otherwise it turns left until the target lies along
        // its left side. Turning stops once the remaining angle is within one frame's step.
        if (Vector2.Dot(rhs, forward) > 0f)
        {
            float angleToRight = Vector3.Angle(toTarget, this.ship.transform.right);
            if (angleToRight > this.ship.rotateSpeed * Time.deltaTime)
            {
                this.ship.transform.Rotate(Vector3.up * this.ship.rotateSpeed * Time.deltaTime);
            }
        }
        else
        {
            float angleToLeft = Vector3.Angle(toTarget, -this.ship.transform.right);
            if (angleToLeft > this.ship.rotateSpeed * Time.deltaTime)
            {
                this.ship.transform.Rotate(Vector3.up * this.ship.rotateSpeed * Time.deltaTime * -1f);
            }
        }
        this.ship.RunTo(this.ship.transform.position + this.ship.transform.forward, 0.8f, false);
    }

    public override void ExitState()
    {
    }
}
