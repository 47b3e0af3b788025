/*
 * Sets up the melee ship AI, disabling itself when there is no game unit. Otherwise it gets the
 * spell cast rule and registers one state per melee dock type, handing each state this ship and
 * this AI. It then enables the AI, enters Runto or Idle and plays the Idle animation.
 */
using UnityEngine;
/**
 * 战舰状态AI
 * */

public class MeleeShipStateAI : StateMachineShipAI {
	protected override void Start() {
		if(this.gameunit == null) {
			this.enabled = false;
			return;
		}

		spellCastRule = gameunit.GetComponent<SpellCastRuleBase>();
		spellIndex = -1;

		mapStates.Add((int)eMeleeDockType.Idle, new MeleeIdleState());
		mapStates.Add((int)eMeleeDockType.Runto, new RuntoState());
		mapStates.Add((int)eMeleeDockType.OutOfGreenCircle, new MeleeOutOfGreenCircleState());
		mapStates.Add((int)eMeleeDockType.InnerGreenCircle, new MeleeInnerGreenCircleState());
		mapStates.Add((int)eMeleeDockType.InnerBlueCircle, new MeleeInnerBlueCircleState());

		// Wiring happens before the first SwitchState, so the entered state already has its ship
		// and ai.
		foreach(var state in mapStates.Values) {
			state.ship = this.gameunit;
			state.ai = this;
		}

		isEnableAI = true;

		// 如果初始化的时候设置了destpos则直接runto状态开始ai
		if (destPos != null) {
			SwitchState((int)eMeleeDockType.Runto);
		} else {
			SwitchState((int)eMeleeDockType.Idle);
		}

		gameunit.PlayAnimation("Idle");
	}

}
