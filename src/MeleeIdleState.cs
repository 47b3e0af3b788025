/*
 * On each update, once the AI reports a valid enemy, measures the distance to it and hands control
 * to the blue, green or outside-green melee state; without a valid enemy it stays idle.
 */
using UnityEngine;

public class MeleeIdleState : BaseState
{
	public override void EnterState()
	{
	}

	public override void UpdateState()
	{
		if (this.ai == null || this.ship == null) {
			return;
		}
		
		if (this.ai.CheckValidEnemy()) {
			Vector3 directVec = this.ai.target.transform.position - this.ship.transform.position;
			// Blue is tested first, so with blueRange 6 and greenRange 12 a target 5 units away
			// goes to the blue state.
			if (directVec.magnitude < this.ship.blueRange) {
				this.ai.SwitchState((int)eMeleeDockType.InnerBlueCircle);
			} else if (directVec.magnitude < this.ship.greenRange) {
				this.ai.SwitchState((int)eMeleeDockType.InnerGreenCircle);
			} else {
				this.ai.SwitchState((int)eMeleeDockType.OutOfGreenCircle);
			}
		}
	}

	public override void ExitState()
	{
	}
}
