/*
 * Chases a target beyond greenRange for the ranged AI. It returns to idle on a missing or dead
 * target and moves to the closer ranged states by distance. Otherwise it sets speed by how far the
 * target is off the bow, turns a capped step toward it and runs forward.
 */
using UnityEngine;

public class OutOfGreenCircleState : BaseState
{
	public override void EnterState()
	{
	}
	
	public override void UpdateState()
	{
		if ((ai.target == null) || ai.target.isDead) {
			ai.SwitchState((int)eRangedDockType.Idle);
			return;
		}
		Vector3 directVec = this.ai.target.transform.position - this.ship.transform.position;
		if (directVec.magnitude < this.ship.blueRange) {
			this.ai.SwitchState((int)eRangedDockType.InnerBlueCircle);
			return;
		} else if (directVec.magnitude < this.ship.greenRange) {
			this.ai.SwitchState((int)eRangedDockType.InnerGreenCircle);
			return;
		}

		float angleDirect = Vector3.Angle (this.ship.transform.forward, directVec);
		float halfRightPlane = Vector3.Dot (-this.ship.transform.right, directVec);
		float halfLeftPlane = Vector3.Dot (this.ship.transform.right, directVec);
		// Beyond 100 degrees the target speed is maxSpeed times outOfGreenSpeedRate, approached
		// from either side and clamped at it. E.g. maxSpeed 10, rate 0.4, acceleration 5 and
		// deltaTime 0.1 take 6 down to 5.5, and 4.2 is clamped to 4, where it stays.
		if (angleDirect > 100) {
			if (this.ship.MoveSpeed < this.ship.maxSpeed * this.ship.outOfGreenSpeedRate) {
				this.ship.MoveSpeed += this.ship.acceleration * Time.deltaTime;
				this.ship.MoveSpeed = (this.ship.MoveSpeed > this.ship.maxSpeed * this.ship.outOfGreenSpeedRate) ? this.ship.maxSpeed * this.ship.outOfGreenSpeedRate : this.ship.MoveSpeed;
			} else {
				this.ship.MoveSpeed -= this.ship.acceleration * Time.deltaTime;
				this.ship.MoveSpeed = (this.ship.MoveSpeed < this.ship.maxSpeed * this.ship.outOfGreenSpeedRate) ? this.ship.maxSpeed * this.ship.outOfGreenSpeedRate : this.ship.MoveSpeed;
			}
		} else {
			// Within 100 degrees the ship accelerates toward full maxSpeed and is clamped there.
			if (this.ship.MoveSpeed < this.ship.maxSpeed)
				this.ship.MoveSpeed += this.ship.acceleration * Time.deltaTime;
			this.ship.MoveSpeed = (this.ship.MoveSpeed > this.ship.maxSpeed) ? this.ship.maxSpeed : this.ship.MoveSpeed;			
		}

		if (angleDirect > this.ship.rotateSpeed * Time.deltaTime) {
			// The sign is -1 when the target is on the left, where its dot with -right exceeds its
			// dot with right, and +1 otherwise, including a target dead ahead or behind.
			int turnSign = (halfRightPlane > halfLeftPlane) ? -1 : 1;
			this.ship.transform.Rotate (Vector3.up * this.ship.rotateSpeed * Time.deltaTime * turnSign);
		}
		this.ship.RunTo (this.ship.transform.position + this.ship.transform.forward, 0.8f);
	}

	public override void ExitState()
	{
	}
}
