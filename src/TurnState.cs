using UnityEngine;

public class TurnState : BaseState
{
    public TurnState()
    {
    }

    public override void EnterState()
    {
        Vector3 vector = this.ai.target.transform.position - this.ship.transform.position;
        Vector2 lhs = new Vector2(vector.x, vector.z);
        Vector2 vector2 = new Vector2(this.ship.transform.forward.x, this.ship.transform.forward.z);
        float num = Vector2.Angle(lhs, vector2);
        // If the ship is already aligned on entry, it goes straight back to the previous state.
        // Otherwise it snaps to face the target in one step.
        bool flag = (num >= 0f && num < this.ai.angleDeviation * 2f) || (num >= -360f && num < -360f + 2f * this.ai.angleDeviation);
        if (flag)
        {
            this.ai.SwitchLastState();
        }
        else
        {
            this.ship.SetRotationImmediate(Quaternion.LookRotation(vector));
        }
    }

    public override void UpdateState()
    {
        Vector3 vector = this.ai.target.transform.position - this.ship.transform.position;
        Vector2 lhs = new Vector2(vector.x, vector.z);
        Vector2 vector2 = new Vector2(this.ship.transform.forward.x, this.ship.transform.forward.z);
        float num = Vector2.Angle(lhs, vector2);
        bool flag = (num >= 0f && num < this.ai.angleDeviation * 2f) || (num >= -360f && num < -360f + 2f * this.ai.angleDeviation);
        if (flag)
        {
            this.ai.SwitchLastState();
        }
    }

    public override void ExitState()
    {
    }
}
