using UnityEngine;

public class ChaseState : BaseState
{
    public ChaseState()
    {
    }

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
        // With no spell available there is no range to close toward, so control falls back to the
        // check state.
        if (!this.ai.CheckValidSpell())
        {
            this.ai.SwitchState(AIState.CheckState);
            return;
        }
        Vector3 vector = this.ai.target.transform.position - this.ship.transform.position;
        if (vector.magnitude > this.ship.greenRange)
        {
            this.ship.RunTo(this.ai.target.transform.position, 0.8f, false);
        }
        // Reaching spell range moves to state 4.
        float spellRantrge = this.ship.normalSpells[this.ai.spellIndex].spellRantrge;
        if (vector.magnitude < spellRantrge)
        {
            this.ai.SwitchState(4);
            return;
        }
        Vector2 rhs = new Vector2(vector.x, vector.z);
        Vector2 lhs = new Vector2(this.ship.transform.forward.x, this.ship.transform.forward.z);
        float num = Vector2.Angle(rhs, lhs);
        // Vector2.Angle always returns a value from 0 to 180, so only the first half of this test
        // can ever match. The target is ahead when it is within twice angleDeviation; with 3 that
        // is 6 degrees.
        bool flag = (num >= 0f && num < this.ai.angleDeviation * 2f) || (num >= -360f && num < -360f + 2f * this.ai.angleDeviation);
        if (!flag)
        {
            this.ai.SwitchState(AIState.TurnState);
            return;
        }
        // This sets a point 0.4 units past the spell range edge. With distance 10 and range 7, the
        // ship runs 3.4 units toward the target.
        float num2 = vector.magnitude - spellRantrge + 0.4f;
        if (num2 < 0f)
        {
            return;
        }
        Vector3 endPos = this.ship.transform.position + vector.normalized * num2;
        this.ship.RunTo(endPos, 0.2f, true);
    }

    public override void ExitState()
    {
    }
}
