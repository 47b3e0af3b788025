/*
 * Handles a target inside greenRange but outside blueRange. After the same missing-target and
 * range checks as the blue state, it eases speed toward maxSpeed times greenSpeedRate, turns a
 * capped step and runs forward. It then creates a SimpleMeleeFightGroup object pairing this ship
 * with its target and clears both ships' isEnableAI flags.
 */
using UnityEngine;
/**
 * 进入绿圈状态.
 */
public class MeleeInnerGreenCircleState : BaseState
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
		if (directVec.magnitude < ship.blueRange) {
			ai.SwitchState((int)eMeleeDockType.InnerBlueCircle);
			return;
		} else if (directVec.magnitude > ship.greenRange) {
			ai.SwitchState((int)eMeleeDockType.OutOfGreenCircle);
			return;
		}
		if (ship.MoveSpeed > ship.maxSpeed * ship.greenSpeedRate) {
			ship.MoveSpeed -= Time.deltaTime * ship.acceleration;
		}
		else if(ship.MoveSpeed < ship.maxSpeed * ship.greenSpeedRate){
			ship.MoveSpeed += Time.deltaTime * ship.acceleration;
		}
		
		Vector2 flatDirectVec = new Vector2 (directVec.x, directVec.z);
		Vector2 frontVec = new Vector2(ship.transform.forward.x , ship.transform.forward.z);
		
		
		if (Vector2.Dot(flatDirectVec,frontVec)>0)
		{
			//右边
			var angleDirect = Vector3.Angle (directVec, ship.transform.right);
			// No turn is made once the remaining angle is within one step, so the heading can stay
			// up to one step away from alignment.
			if (angleDirect > ship.rotateSpeed * Time.deltaTime)
				ship.transform.Rotate(Vector3.up * ship.rotateSpeed * Time.deltaTime);
		}
		else
		{
			var angleDirect = Vector3.Angle (directVec, -ship.transform.right);
			if (angleDirect > ship.rotateSpeed * Time.deltaTime)
				ship.transform.Rotate(Vector3.up * ship.rotateSpeed * Time.deltaTime * -1);
		}
		
		ship.RunTo (ship.transform.position + ship.transform.forward, 0.8f);
		
		// The new object named cache carries the fight group; its dest is the target and its
		// source is this ship.
		GameObject go = new GameObject("cache");
		SimpleMeleeFightGroup SG =  go.AddComponent<SimpleMeleeFightGroup>();
		SG.dest = this.ai.target;
		SG.source = this.ship;
		// Both AI flags are cleared here; the target's ai field is dereferenced, so it has to be
		// set.
		this.ai.isEnableAI = false;
		this.ai.target.ai.isEnableAI = false;
	}

	public override void ExitState()
	{
	}
}
