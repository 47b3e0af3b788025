/*
 * Waits for the AI to reach destPos after starting a run toward it on entry, then returns to
 * CheckState.
 */
using UnityEngine;

public class RuntoState : BaseState
{
    private float lastCheck;

    public override void EnterState()
    {
        if (this.ai.destPos != null)
        {
            this.ship.RunTo(this.ai.destPos.Value, 0.2f, true);
        }
    }

    public override void UpdateState()
    {
        if (this.ai.destPos == null)
        {
            return;
        }
        // The arrival check runs at most once every 0.15 seconds, not every frame.
        if (Time.time - this.lastCheck < 0.15f)
        {
            return;
        }
        this.lastCheck = Time.time;
        // Arrival means the AI's own position is within 0.2 units of the destination.
        if ((this.ai.transform.position - this.ai.destPos.Value).magnitude < 0.2f)
        {
            this.ai.SwitchState(AIState.CheckState);
        }
    }

    public override void ExitState()
    {
    }
}
