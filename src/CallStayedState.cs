/*
 * Brings the ship to a halt after a stay call by shedding its entry speed over about one second.
 */
using UnityEngine;

public class CallStayedState : BaseState
{
    private float antiSpeed;

    public override void EnterState()
    {
        this.antiSpeed = this.ship.MoveSpeed;
    }

    public override void UpdateState()
    {
        if (this.ship.MoveSpeed > 0f)
        {
            // The speed captured on entry comes off each second, so for example 6 units a second
            // falls by 0.1 in a 1/60 s frame, and the clamp on the next line stops it at zero.
            this.ship.MoveSpeed -= this.antiSpeed * Time.deltaTime;
            this.ship.MoveSpeed = ((this.ship.MoveSpeed >= 0f) ? this.ship.MoveSpeed : 0f);
        }
    }

    public override void ExitState()
    {
    }
}
