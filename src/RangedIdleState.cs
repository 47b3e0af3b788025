/*
 * Waits for a valid enemy, then picks the ranged blue, green or outside-green state by its
 * distance, testing blueRange first.
 */
using UnityEngine;

public class RangedIdleState : BaseState
{
	public override void EnterState()
	{
	}

	public override void UpdateState()
	{
		// Returns early while the state has not yet been given its AI and ship.
		if(this.ai == null || this.ship == null)
		{
			return;
		}
		if(this.ai.CheckValidEnemy()) {
			Vector3 directVec = this.ai.target.transform.position - this.ship.transform.position;
			if (directVec.magnitude < this.ship.blueRange) {
				this.ai.SwitchState((int)eRangedDockType.InnerBlueCircle);
			} else if (directVec.magnitude < this.ship.greenRange) {
				this.ai.SwitchState((int)eRangedDockType.InnerGreenCircle);
			} else {
				this.ai.SwitchState((int)eRangedDockType.OutOfGreenCircle);
			}
		}
	}

	public override void ExitState()
	{
	}
}
