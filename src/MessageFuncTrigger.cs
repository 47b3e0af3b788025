/*
 * Makes the object a one-shot trigger that sends a configured message with a string argument to a
 * target object when the controlling player warrior enters.
 */
using UnityEngine;

public class MessageFuncTrigger : Doodad {

	public GameObject target;
	public string messageFunc;
	public string messageParam;

	public override void Awake() {

		// When no collider exists a SphereCollider is added, so there is one to mark as a trigger.
		if (collider == null) {
			gameObject.AddComponent<SphereCollider>();
		}
		collider.isTrigger = true;
	}

	public override void Start() {
		base.Start();

		gameObject.SetLayerRecursively(LayerMask.NameToLayer("Doodad"));
	}

	public override void OnEnter(GameObject other) {
		
		if(null == other) {
			return;
		}
		
		// Trigger可生效的条件为玩家角色，暂时简易判定玩家创建的对象（啼笑皆非）
		Warrior unit = other.GetComponent<Warrior>();
		if(unit == null) {
			return;
		}

		// Outside a world boss level only FightMgr's active warrior passes. Inside one,
		// LevelWorldBossScript's ActiveWarrior is required, and if that script has no instance any
		// warrior passes.
		if(LevelWorldBoss.current == null)
		{
			if (FightMgr.Instance.activeWarrior != unit) {
				return;
			}
		}
		else
		{
			if(LevelWorldBossScript.Instance != null && LevelWorldBossScript.Instance.ActiveWarrior != unit) {
				return;
			}
		}


		if(!string.IsNullOrEmpty(messageFunc) && target != null) {
			// DontRequireReceiver keeps SendMessage from reporting an error when nothing on target
			// has the method.
			target.SendMessage(messageFunc,messageParam,SendMessageOptions.DontRequireReceiver);
		}

		// 触发后自动禁止本功能
		this.enabled = false;
		
	}

}
