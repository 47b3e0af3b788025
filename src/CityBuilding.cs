/*
 * Makes a scene building respond to the player's warrior. Once the warrior has a position, the
 * building creates its HUD panel. Walking close or clicking runs the action for its buildingType,
 * and pressing scales it up. OnEnter and OnExit toggle inside, and a polling coroutine fires
 * OnClick when the warrior comes near; the static stopCheckInside pauses that polling for every
 * building, and isFirstIn blocks clicks. Another coroutine flies a camera to
 * cameraPosOnFunctionOpen, plays the unlock effect, flies back and then calls a callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CityBuilding : Doodad {

	public HudTarget hudTarget;
	public string buildingName = string.Empty;

	public bool checkInside = true;
	private bool inside = false;
	protected bool nextCheck = false;

	public CityBuildingType buildingType;

	/// <summary>
	/// 功能解锁时的显示特效
	/// </summary>
	public EffectAutoDestruct effectOnFunctionOpen;
	/// <summary>
	/// 摄像机抓取位置
	/// </summary>
	public Transform cameraPosOnFunctionOpen;

	public static bool stopCheckInside = false;

	public static bool isFirstIn = false;

	#region  Public 

	public static CityBuilding FindWithBuildingType(int btype) {
		// The cast keeps only the low byte in an unchecked context, so 257 looks up the same type
		// as 1.
		return FindWithBuildingType ((CityBuildingType)((byte)btype));
	}

	public static CityBuilding FindWithBuildingType(CityBuildingType btype) {

		var buildings = FindObjectsOfType<CityBuilding>();

		foreach (var building in buildings) {
			if (building.buildingType == btype)
				return building;
		}

		return null;
	}

	public static CityBuilding FindWithBuildingName(string name) {
		var buildings = FindObjectsOfType<CityBuilding>();

		foreach (var building in buildings) {
			if (building.name == name)
				return building;
		}

		return null;
	}


	#endregion


	public override void Start() {
		base.Start ();

		StartCoroutine (ShowHud ());
	}


	IEnumerator ShowHud() {

		// Polls each frame until the warrior's position is no longer exactly the origin.
		while (CityWarriorController.warriorPosition.sqrMagnitude == 0) {
			yield return null;
		}

		if (hudTarget != null) {
			string panelName = hudTarget.defaultHudPanelName;
			if (string.IsNullOrEmpty (panelName)) {
				panelName = "citybuilding_hud";
			}
			hudTarget.CreateHudPanel (panelName, (int)HudLayout.POPUP);
		}
	}

	public override void OnEnter (GameObject other)
	{
		if (CityWarriorController.warrior != null && other.Equals (CityWarriorController.warrior.gameObject)) {
			// nextCheck is raised only when the warrior was outside, so re-entering while already
			// inside does not re-arm the check.
			if (!inside) {
				nextCheck = true;
			}
			inside = true;
			StartCoroutine (CheckInside ());
		}
	}

	public override void OnExit (GameObject other)
	{
		if (CityWarriorController.warrior != null && other.Equals (CityWarriorController.warrior.gameObject)) {
			inside = false;
		}
	}
	
	IEnumerator CheckInside() {
		// Ends when the warrior leaves, when OnClick has cleared nextCheck, or while the shared
		// stopCheckInside flag is set; within 1.2 units it clicks once and exits.
		while (inside && nextCheck && !stopCheckInside) {
			if (CityWarriorController.warrior != null) {
				if ((CityWarriorController.warrior.transform.position - transform.position).magnitude < 1.2) {
					OnClick ();
					break;
				}
			}
			yield return null;
		}
		nextCheck = false;
	}

	/// <summary>
	/// Must be run with StartCoroutine; for 0.2 seconds the static flag ends the inside-check loop
	/// of every building.
	/// </summary>
	public static IEnumerator StopCheckInside() {
		stopCheckInside = true;
		yield return new WaitForSeconds (0.2f);
		stopCheckInside = false;
	}

	public override void OnPress ()
	{
		iTween.ScaleTo (gameObject, new Vector3 (1.3f, 1.3f, 1.3f), 0.2f);
	}

	public override void UnOnPress ()
	{
		iTween.ScaleTo (gameObject, Vector3.one, 0.2f);
	}

	public override void OnClick ()
	{
		if (isFirstIn)
			return;

		nextCheck = false;
		if (CityWarriorController.warrior != null) {
			// Farther than 4 units, the walk is handed to the Lua WalkToNpc function with this
			// building instead of opening anything.
			if ((CityWarriorController.warriorPosition - transform.position).magnitude > 4) {
				LuaSystem.Instance().CacheCall("WalkToNpc", this);
				return;
			}
		}

		if (CityWarriorController.warrior != null) {
			CityWarriorController.warrior.GetWarriorController().StopRun();
		}

		// With a PK battle controller and an active fight warrior present, the Lua walk handler
		// takes over here too.
		if (ControllerPKBattle.Instance != null && FightMgr.Instance != null && FightMgr.Instance.activeWarrior != null) {
			LuaSystem.Instance().CacheCall("WalkToNpc", this);
			return;
		}

		if (FightMgr.Instance != null && FightMgr.Instance.activeWarrior != null) {
			FightMgr.Instance.activeWarrior.GetWarriorController().StopRun();
		}
		
		if (buildingType == CityBuildingType.PK) {
		} else if (buildingType == CityBuildingType.Challenge) {
		} else if (buildingType == CityBuildingType.Mail) {
			UIUtility.ShowPanel("MailboxPanel");
		} else if (buildingType == CityBuildingType.Bag) {
			UIUtility.ShowPanel("BagPanel");
		} else if (buildingType == CityBuildingType.Pve) {
			LuaSystem.Instance().RunScript("CToolBarPanel:OnClickPve()");
		} else if (buildingType == CityBuildingType.Talk) {

			bool handled = (bool)LuaSystem.Instance().CacheCall("OnNpcTalk", this)[0];

			if (handled)
				return;
			
		} else if (buildingType == CityBuildingType.WBMime) {
		} else {
			// Any type without its own branch lands here; PK, Challenge and WBMime match above and
			// do nothing.
			MessageBoxPanel.Show("coming soon ...", "", MessageBoxButtonTypes.OK);
		}
	}

	/// <summary>
	/// 播放建筑物功能解锁的特效
	/// </summary>
	public void PlayFunctionOpenEffect(Camera camera, Action onFinish) {
		StartCoroutine (PlayFunctionOpenEffectInternal (camera, onFinish));
	}

	IEnumerator PlayFunctionOpenEffectInternal(Camera camera, Action onFinish) {
		// 关闭所有正在工作的lookcamera
		LookTargetCamera[] ctrls = GameObject.FindObjectsOfType<LookTargetCamera>();
		// Only components that were enabled are switched off and remembered, and exactly those are
		// re-enabled at the end.
		List<LookTargetCamera> enabledCtrls = new List<LookTargetCamera>();
		foreach (var ctrl in ctrls) {
			if (ctrl.enabled) {
				enabledCtrls.Add (ctrl);
				ctrl.enabled = false;
			}
		}

		yield return new WaitForSeconds (0.4f);

		Vector3 startPos = camera.transform.position;
		Quaternion startRot = camera.transform.rotation;
		float tmr = 0;
		float duration = 1;
		while (duration > tmr) {
			tmr += Time.deltaTime;
			// tmr / duration passes 1 on the last frame; Lerp clamps it, and the pose is snapped
			// to the target right after the loop.
			Vector3 pos = Vector3.Lerp(startPos, cameraPosOnFunctionOpen.position, tmr / duration);
			Quaternion rot = Quaternion.Lerp(startRot, cameraPosOnFunctionOpen.rotation, tmr / duration);
			camera.transform.position = pos;
			camera.transform.rotation = rot;
			yield return null;
		}
		camera.transform.position = cameraPosOnFunctionOpen.position;
		camera.transform.rotation = cameraPosOnFunctionOpen.rotation;

		// 播放功能解开特效
		if (effectOnFunctionOpen != null) {
			effectOnFunctionOpen.gameObject.SetActive (true);
			// A destroyed Unity object compares equal to null, so this waits until the effect
			// object is destroyed.
			while (effectOnFunctionOpen != null) {
				yield return null;
			}
			yield return new WaitForSeconds (0.4f);
		} else {
			yield return new WaitForSeconds (1f);
		}
		tmr = 0;
		duration = 0.6f;
		while (duration > tmr) {
			tmr += Time.deltaTime;
			Vector3 pos = Vector3.Lerp(cameraPosOnFunctionOpen.position, startPos, tmr / duration);
			Quaternion rot = Quaternion.Lerp(cameraPosOnFunctionOpen.rotation, startRot, tmr / duration);
			camera.transform.position = pos;
			camera.transform.rotation = rot;
			yield return null;
		}
		camera.transform.position = startPos;
		camera.transform.rotation = startRot;

		yield return new WaitForSeconds (0.1f);

		foreach (var ctrl in enabledCtrls) {
			ctrl.enabled = true;
		}

		if (onFinish != null) {
			onFinish ();
		}
	}
}
