/*
 * Steers the ship while its target is inside blueRange. It drops back to idle if the target is
 * missing or dead, and moves to the green or outside state when the distance grows. Otherwise it
 * eases speed toward maxSpeed times blueSpeedRate and casts a spell when one is valid and in
 * range. It then turns by a capped step and runs one unit ahead along the new heading.
 */
using UnityEngine;

/**
 * 进入蓝圈状态.
 */
public class MeleeInnerBlueCircleState : BaseState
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
		Vector3 directVec = ai.target.transform.position - ship.transform.position;
		if (directVec.magnitude > ship.greenRange) {
			ai.SwitchState((int)eMeleeDockType.OutOfGreenCircle);
			return;
		}else if (directVec.magnitude > ship.blueRange) {
			ai.SwitchState((int)eMeleeDockType.InnerGreenCircle);
			return;
		}

		// Speed moves by acceleration times deltaTime per update toward the target speed; e.g.
		// maxSpeed 10, blueSpeedRate 0.5, acceleration 4 and 0.02 s give steps of 0.08 around 5.
		if (ship.MoveSpeed > ship.maxSpeed * ship.blueSpeedRate) {
			ship.MoveSpeed -= Time.deltaTime * ship.acceleration;
		}
		else if(ship.MoveSpeed < ship.maxSpeed * ship.blueSpeedRate){
			ship.MoveSpeed += Time.deltaTime * ship.acceleration;
		}
		
		Vector2 flatDirectVec = new Vector2 (directVec.x, directVec.z);
		Vector2 frontVec = new Vector2(ship.transform.forward.x , ship.transform.forward.z);
		
		if (ai.CheckValidSpell() && ai.IsSpellRange())
		{
			ai.SpellCast();
		}

		// A positive flat dot product means the target lies ahead, so the ship yaws in the
		// positive direction; otherwise it yaws in the negative direction, turning its side toward
		// the target.
		if (Vector2.Dot(flatDirectVec,frontVec)>0)
		{
			//右边
			var angleDirect = Vector3.Angle (directVec, ship.transform.right);
			// The turn is capped at rotateSpeed times deltaTime; with 90 and 0.02 that is 1.8
			// degrees, and a smaller remaining angle such as 1 degree is applied exactly.
			if (angleDirect > ship.rotateSpeed * Time.deltaTime)
				ship.transform.Rotate(Vector3.up * ship.rotateSpeed * Time.deltaTime);
			else
				ship.transform.Rotate(Vector3.up * angleDirect);
		}
		else
		{
			var angleDirect = Vector3.Angle (directVec, -ship.transform.right);
			if (angleDirect > ship.rotateSpeed * Time.deltaTime)
				ship.transform.Rotate(Vector3.up * ship.rotateSpeed * Time.deltaTime * -1);
			else
				ship.transform.Rotate(Vector3.up * angleDirect * -1);
		}
		
		// RunTo aims one unit ahead on the current forward vector, so the heading set above
		// decides where the ship goes.
		ship.RunTo (ship.transform.position + ship.transform.forward, 0.8f);
	}

	public override void ExitState()
	{
	}
}
