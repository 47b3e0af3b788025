/*
 * Sets up the ranged ship AI, disabling itself when there is no game unit. Otherwise it gets the
 * spell cast rule and registers a state for each ranged dock type, handing each state this ship
 * and this AI. It then enables the AI, enters Runto or Idle and plays the Idle animation.
 */
using UnityEngine;
/**
 * 战舰状态AI
 * */

public class RangedShipStateAI : StateMachineShipAI {

	protected override void Start() {
		if(this.gameunit == null) {
			this.enabled = false;
			return;
		}

		spellCastRule = gameunit.GetComponent<SpellCastRuleBase>();
		spellIndex = -1;

		mapStates.Add((int)eRangedDockType.Idle, new RangedIdleState());
		mapStates.Add((int)eRangedDockType.Runto, new RuntoState());
		mapStates.Add((int)eRangedDockType.OutOfGreenCircle, new OutOfGreenCircleState());
		mapStates.Add((int)eRangedDockType.InnerGreenCircle, new InnerGreenCircleState());
		mapStates.Add((int)eRangedDockType.InnerBlueCircle, new InnerBlueCircleState());

		// Wiring happens before SwitchState, so the first state already has its ship and ai.
		foreach(var state in mapStates.Values) {
			state.ship = this.gameunit;
			state.ai = this;
		}

		isEnableAI = true;

		// 如果初始化的时候设置了destpos则直接runto状态开始ai
		if (destPos != null) {
			SwitchState((int)eRangedDockType.Runto);
		} else {
			SwitchState((int)eRangedDockType.Idle);
		}
		
		gameunit.PlayAnimation("Idle");
	}

}
