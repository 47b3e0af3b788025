/*
 * Walks a passer warrior through a shuffled list of the manager's waypoints, driven by a countdown
 * in Update: when it reaches zero the controller either starts the run to the head point or checks
 * arrival. Between points it idles a random time; after the last one it calls OnPasserRunFinished
 * and stops polling.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityPasserController : MonoBehaviour {

	private enum kActionState {
		kNon = 0,
		kRunning = 1,
		kIdle = 2,
	}

	private Warrior target = null;

	public System.Action<PlayerBase> OnPasserRunFinished;

	private kActionState status = kActionState.kIdle;

	private List <Vector3> moveToQueue = new List <Vector3>();
	private Vector2 lastPosition = Vector3.zero;
	private float jerkTime = 0;

	
	private NavMeshAgent navMeshAgent;

	private float pollingDelay = 0f;
	
	// Use this for initialization
	void Start () {
		target = GetComponent <Warrior>();
		lastPosition = new Vector2 (target.transform.position.x, target.transform.position.z);
		status = kActionState.kIdle;
		pollingDelay = 2;
		navMeshAgent = GetComponent <NavMeshAgent>();

		navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;
		navMeshAgent.avoidancePriority = 20;
	}
	
	// Update is called once per frame
	void Update () {
		// A timer of zero means no step is scheduled; only doRun and doCheckArrive set a new one,
		// so if doRun finds no target or points the controller stays still.
		if (pollingDelay == 0) {
			return;
		}

		pollingDelay = Mathf.Max (0, pollingDelay - Time.deltaTime);

		if (pollingDelay == 0) {
			if (status == kActionState.kRunning) {
				doCheckArrive ();
			} else if (status == kActionState.kIdle) {
				doRun ();
			}
		}

		doCheckWarriorDistance ();
	}

	private bool GenMoveToList() {

		CityPasserManager psm = CityPasserManager.Instance;

		if (psm == null) {
			return false;
		}
		moveToQueue.Clear ();

		foreach (var t in psm.transRandomMoveTo) {
			if (t != null) {
				moveToQueue.Add (t.position);
			}
		}
		AlgorithmUtils.Shuffle4List (ref moveToQueue);

		return moveToQueue.Count > 0;
	}

	private void doRun() {

		if (target == null) {
			return;
		}

		// Rebuilds the queue only when empty; without the manager or any waypoint nothing is
		// scheduled.
		if (moveToQueue.Count == 0 && !GenMoveToList()) {
			return;
		}

		target.GetWarriorController().SetDestPoint(moveToQueue[0], false);
		status = kActionState.kRunning;

		pollingDelay = 1;
	}

	private void doCheckArrive() {
		Vector2 start = new Vector2 (target.transform.position.x, target.transform.position.z);
		Vector2 dest = new Vector2 (moveToQueue[0].x, moveToQueue[0].z);

		// Positions are compared on the x/z ground. Two consecutive checks moving less than 0.4 count as
		// stuck, and the point is skipped.
		if (Vector2.Distance (start, lastPosition) < 0.4f) {
			jerkTime ++;
		} else {
			jerkTime = 0;
		}

		lastPosition = start;

		// Within 10 units counts as arrived; for example at distance 8 the head point is dropped
		// and the next run starts 5 to 29 seconds later, since the integer Random.Range excludes
		// 30.
		if (Vector2.Distance (start, dest) < 10 || jerkTime > 1) {
			status = kActionState.kIdle;
			moveToQueue.RemoveAt (0);
			if (moveToQueue.Count == 0 ) {
				// finish
				if (OnPasserRunFinished != null) {
					OnPasserRunFinished (GetComponent <Warrior>().warriorCard.player);
				}

				return;
			}

			pollingDelay = Random.Range (5, 30);
		} else {
			pollingDelay = 1;
		}
	}

	void doCheckWarriorDistance() {
		// The info button shows while the player's warrior is at most 4 units away.
		if (Vector3.Distance (target.transform.position, CityWarriorController.warriorPosition) <= 4) {
			target.showPlayerInfoButton = true;
		} else {
			target.showPlayerInfoButton = false;
		}
	}
}
