/*
 * Chases a target beyond greenRange. It returns to idle when the target is missing or dead and
 * switches to the blue or green state once close enough. Otherwise it accelerates toward maxSpeed,
 * turns toward the target by at most one step per update and runs forward.
 */
using UnityEngine;

public class MeleeOutOfGreenCircleState : BaseState
{
	public override void EnterState()
	{
	}

	public override void UpdateState()
	{
		if ((ai.target == null) || ai.target.isDead) {
			ai.SwitchState((int)eMeleeDockType.Idle);
			return;
		}
		Vector3 directVec = this.ai.target.transform.position - this.ship.transform.position;
		if (directVec.magnitude < this.ship.blueRange) {
			this.ai.SwitchState((int)eMeleeDockType.InnerBlueCircle);
			return;
		} else if (directVec.magnitude < this.ship.greenRange) {
			this.ai.SwitchState((int)eMeleeDockType.InnerGreenCircle);
			return;
		}
		

		float angleDirect = Vector3.Angle (this.ship.transform.forward, directVec);
		float halfRightPlane = Vector3.Dot (-this.ship.transform.right, directVec);
		float halfLeftPlane = Vector3.Dot (this.ship.transform.right, directVec);
		// Speed grows by acceleration times deltaTime and is then clamped, so it never exceeds
		// maxSpeed.
		if (this.ship.MoveSpeed < this.ship.maxSpeed)
			this.ship.MoveSpeed += this.ship.acceleration * Time.deltaTime;
		this.ship.MoveSpeed = (this.ship.MoveSpeed > this.ship.maxSpeed) ? this.ship.maxSpeed : this.ship.MoveSpeed;			
		
		if (angleDirect > this.ship.rotateSpeed * Time.deltaTime) {
			// A larger dot with the negative right vector means the target is on the left, giving
			// sign -1; e.g. a target straight to the left gives dots 1 and -1 and a left turn.
			int turnSign = (halfRightPlane > halfLeftPlane) ? -1 : 1;
			this.ship.transform.Rotate (Vector3.up * this.ship.rotateSpeed * Time.deltaTime * turnSign);
		}
		this.ship.RunTo (this.ship.transform.position + this.ship.transform.forward, 0.8f);
	}

	public override void ExitState()
	{
	}
}
