/*
 * Shows other players' captain warriors walking through the city. After the main player exists, it
 * asks the server for pids not yet seen, loads up to MAX_SHOWING_COUNT warriors one at a time at
 * random waypoints, and gives each a CityPasserController. When a passer finishes its route, its
 * pid moves to the showed list, its warrior is destroyed, and the next queued pid is shown or a
 * new query is sent. The three pid lists stay apart so each query can filter out every pid already
 * queued, showing or shown.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CityPasserManager : MonoBehaviour {
	public Transform[] transRandomMoveTo;

	private List<int> lstPassers4Show = new List<int>();
	private List<int> lstPassersShowing = new List<int>();
	private List<int> lstPasserShowed = new List<int>();
	private Dictionary<int, Warrior> passers = new Dictionary<int, Warrior>();

	private bool isReady = false;
	private bool isQuerying = false;
	
	private static int MAX_QUERY_AMOUNT = 5;
	private static int MAX_SHOWING_COUNT = 3;
	
	/// <summary>
	/// Set only once the main player is ready; until then CityPasserController finds no waypoints.
	/// </summary>
	public static CityPasserManager Instance { get; private set; }

	void Awake() {
	}

	// Use this for initialization
	IEnumerator Start () {
		MAX_SHOWING_COUNT = GameSetting.DisplayCount;

		// The query asks for a fifth more than are shown, floored: 3 shown queries 3, 5 shown
		// queries 6.
		MAX_QUERY_AMOUNT = Mathf.FloorToInt (MAX_SHOWING_COUNT * 1.2f);

		yield return StartCoroutine(Ready4Logic());

		if (!isReady) {
			yield break;
		}

		Instance = this ;

		RequestPassers ();
	}

	IEnumerator Ready4Logic() {
		float timeout = 5e6f;
		while (Player.mainPlayer == null) {
			if (timeout < 0) {
				enabled = false;
				Debug.LogError ("CityPasserManager Aborting . Can't Requset MainPlayer Data!");
				yield break;
			}
			yield return null;
			timeout -= Time.deltaTime;
		}

		isReady = true;
	}

	void RequestPassers() {
		// Only one query runs at a time; the callback clears isQuerying whatever the result.
		if (isQuerying || MAX_QUERY_AMOUNT == 0) 
			return;

		List<int> filters_pid = new List<int>(lstPasserShowed);
		filters_pid.AddRange (lstPassersShowing);
		filters_pid.AddRange (lstPassers4Show);

		string req_pids = String.Empty;
		if (filters_pid.Count != 0) {
			// Builds a comma list, for example 7 and 9 give ",7,9", and the leading comma is then
			// removed.
			filters_pid.ForEach(v=>req_pids += "," + v.ToString());
			req_pids = req_pids.Remove (0, 1);
		}

		isQuerying = true;
		// The server answers with the pids of other players to show, at most MAX_QUERY_AMOUNT.
		WebRequest.PostTrivial("player/queryPassers", delegate(int code, string result) {
			isQuerying = false;
			// this == null uses Unity's destroyed-object check, so a reply after the manager is
			// gone is dropped.
			if (code != 0 || this == null) {
				return;
			}
			lstPassers4Show.AddRange(JsonHelper.ToObject<int[]>(result, false));
			StartCoroutine(ShowPassers());
		}, "filter", req_pids, "amount", MAX_QUERY_AMOUNT);
	}

	IEnumerator ShowPassers() {
		yield return new WaitForSeconds(2);
		// Starts at the number already showing, so only free slots are filled, one player every 2
		// seconds after a first 2-second wait.
		for (int i = lstPassersShowing.Count; i < MAX_SHOWING_COUNT && lstPassers4Show.Count > 0 ; ++i) {
			PlayerUtility.RequestPlayer(lstPassers4Show[0], delegate(Player player) {
				showPlayerWarrior (player);
			});
			lstPassers4Show.RemoveAt (0);
			yield return new WaitForSeconds(2);
		}
	}

	void showPlayerWarrior(Player player) {

		if (player == null) {
			return;
		}

		WarriorCard warriorCard = player.captainWarriorCard;



		if (warriorCard == null) {
			Debug.Log ("Cant find captain warrior from player " + player.nickname);
			return;
		}

		lstPassersShowing.Add (player.pid);

		var moveto = transRandomMoveTo[UnityEngine.Random.Range(0,transRandomMoveTo.Length)];
		WarriorLoader.LoadWarriorAsync(warriorCard, moveto.position, moveto.rotation, delegate(Warrior warr) {
		
			if (warr == null) {
				return;
			}

			warr.gameObject.AddComponent <CityPasserController>().OnPasserRunFinished  = OnPasserRunFinished;

			warr.GetComponent <NavMeshAgent>().obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

			// Passers are keyed by pid: players may share a captain hero.
			passers[player.pid] = warr;
			HudTarget ht = warr.hudTarget;
			if (ht != null) {
				ht.CreateHudPanel ("playerinfo_hud", (int)HudLayout.POPUP);
			}

			warr.EquipWeaponSoul ();
			if (player.mountCard != null) {
				warr.MountImmediately (false);
			}
		});
	}

	void OnPasserRunFinished(PlayerBase player) {
		lstPasserShowed.Add (player.pid);
		lstPassersShowing.Remove (player.pid);

		Warrior warr = null;
		passers.TryGetValue (player.pid, out warr);
		if (warr != null) {
			Destroy (warr.gameObject);
		}

		passers.Remove (player.pid);

		if (lstPassers4Show.Count == 0) {
			RequestPassers ();
		} else {
			StartCoroutine (ShowPassers ());
		}
	}

	private static Action<Warrior> destroyOtherWarriors;
	void ReRequestCityPasser() {
		MAX_SHOWING_COUNT = GameSetting.DisplayCount;
		MAX_QUERY_AMOUNT = Mathf.FloorToInt (MAX_SHOWING_COUNT * 1.2f);

		isQuerying = false;
		lstPassers4Show.Clear ();
		lstPassersShowing.Clear ();
		lstPasserShowed.Clear ();
		passers.Clear ();

		// Every Warrior in the scene not owned by the main player is destroyed before a fresh
		// query; the lambda is built once and kept in a static field.
		List<Warrior> warriors = new List<Warrior> (GameObject.FindObjectsOfType<Warrior> ());
		if (destroyOtherWarriors == null) {
			destroyOtherWarriors = w=>{
				if (w.warriorCard.player.pid != Player.mainPlayer.pid) {
					Destroy (w.gameObject);
				}
			};
		}
		warriors.ForEach (destroyOtherWarriors);

		RequestPassers ();
	}

}
