/*
 * Keeps one shared battle state: a lazily built instance holding the player's ship cards and ship
 * warriors, plus Ship units keyed by pid that AddUnit fills, DelUnit trims and Clear empties.
 */
using System.Collections.Generic;
using UnityEngine;


public class BattleMgr
{

	public bool autoFight{ get; set; }

	private static BattleMgr _Instance;

	/// <summary>
	/// First access builds the instance and both lists, so they start empty, not null.
	/// </summary>
	public static BattleMgr Instance {
		get {
			if (_Instance == null) {
				_Instance = new BattleMgr ();
				_Instance.listSelfShipCards = new List<ShipCard> ();
				_Instance.listSelfShip = new List<ShipWarrior> ();
			}

			return _Instance;
		}
	}


	public List<ShipCard> listSelfShipCards{ get; set; }

	public List<ShipWarrior> listSelfShip{ get; set; }

	//战场生物数
	public int creatureNum{ get; set; }

	private Dictionary<long, Ship> mapGameUnits = new Dictionary<long, Ship>();

	private int orderIndex;

	public void Clear ()
	{
		mapGameUnits.Clear ();

		if (listSelfShipCards != null) {
			listSelfShipCards.Clear ();
		}

		if (listSelfShip != null) {
			listSelfShip.Clear ();
		}
	}


	public void AddUnit (Ship u)
	{

		// A repeated pid logs a warning and swaps in the new Ship rather than letting Add throw.
		if (mapGameUnits.ContainsKey (u.pid)) {
			Debug.LogWarning (u.pid.ToString () + "Already In mapGameUnits" + u.name);
			mapGameUnits [u.pid] = u;
			return;
		}

		mapGameUnits.Add (u.pid, u);
	}

	public void DelUnit (int pid)
	{
		if (mapGameUnits.ContainsKey (pid)) {
			mapGameUnits.Remove (pid);
		}
	}
}
