/*
 * A one-shot trigger: when the active player warrior enters, it adds or reuses a GameUnitMoveLerp
 * on that warrior. It copies target, speeds and delay into it, starts it, then disables itself.
 */
using UnityEngine;

public class MoveToPoint : Doodad {
	public Transform  target;
	public float speed = 1;
	public float camSpeed = 5;
	public float delay = 0.1f;
	public override void Awake() {
		collider.isTrigger = true;
	}
	
	public override void Start() {
		base.Start();
	}
	
	public override void OnEnter(GameObject other) {
		
		Warrior warrior = other.GetComponent<Warrior>();
		if (warrior == null) {
			
			return;
		}
		if (FightMgr.Instance.activeWarrior != warrior) {
			return;
		}

		var Lerp = NGUITools.AddMissingComponent<GameUnitMoveLerp>(warrior.gameObject);
		Lerp.targetpos = target;
		Lerp.speed = speed;
		Lerp.camSpeed = camSpeed;
		Lerp.delay = delay;
		Lerp.StartPlay();

		this.enabled = false;
	}
}
