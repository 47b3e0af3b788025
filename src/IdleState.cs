/*
 * Each frame, this picks the ship's next AI state from its distance to a valid enemy.
 * CheckValidEnemy may replace a dead or missing target with the nearest living one. With no ai, no
 * ship or no enemy, the ship stays idle.
 */
using UnityEngine;

public class IdleState : BaseState
{
    public override void EnterState()
    {
    }

    public override void UpdateState()
    {
        if (this.ai == null || this.ship == null)
        {
            return;
        }
        // The first matching ring wins: blue, then green, then chase for anything farther away.
        if (this.ai.CheckValidEnemy())
        {
            Vector3 toTarget = this.ai.target.transform.position - this.ship.transform.position;
            // Magnitude uses the full 3D offset, so any height difference counts toward the
            // distance.
            if (toTarget.magnitude < this.ship.blueRange)
            {
                this.ai.SwitchState(AIState.InnerBlueRange);
            }
            else if (toTarget.magnitude < this.ship.greenRange)
            {
                this.ai.SwitchState(AIState.InnerGreenRange);
            }
            else
            {
                this.ai.SwitchState(AIState.ChaseState);
            }
        }
    }

    public override void ExitState()
    {
    }
}
