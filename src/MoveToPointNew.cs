/*
 * Sends any Warrior that enters toward target by adding or reusing GameUnitMoveLerp and starting
 * it; the component is never disabled, so each entry starts the move again.
 */
using UnityEngine;

public class MoveToPointNew : Doodad {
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

		var Lerp = NGUITools.AddMissingComponent<GameUnitMoveLerp>(warrior.gameObject);
		Lerp.targetpos = target;
		Lerp.speed = speed;
		Lerp.camSpeed = camSpeed;
		Lerp.delay = delay;
		Lerp.StartPlay();
	}

}
