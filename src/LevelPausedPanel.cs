/*
 * Pause menu for a running level. On open it chooses between a normal and a PK battle layout by
 * whether ControllerPKBattle.Instance exists. It then pauses the current level unless that level
 * is multiplayer or a world boss level, and OnClose repeats those checks before resuming. The
 * buttons continue, restart after confirmation, abort along several level-specific paths, or walk
 * to a nearby position through Lua.
 */
using UnityEngine;
using msg;

public class LevelPausedPanel : PanelLogic {
	public GameObject objNormal;
	public GameObject objPkBattle;
	public GameObject objHideInMime;
	public UILabel lblExpRemain;

	protected override void OnOpen()
	{
		if(ControllerPKBattle.Instance != null){
			if(objNormal != null){
				objNormal.SetActive(false);
			}
			if(objPkBattle != null){
				objPkBattle.SetActive(true);
			}
			if(lblExpRemain != null){
				// Takes the first return value of the cached Lua call; a result that is not a
				// string gives null text.
				lblExpRemain.text = LuaSystem.Instance().CacheCall("CWorldBattleMgr.GetExpReaminText")[0] as string;
			}
			if(objHideInMime != null) {
				// These elements are hidden during a mime war and in 3v3 levels.
				objHideInMime.SetActive(!ControllerPKBattle.Instance.isInMimeWar 
				                        && !ControllerPKBattle.Instance.Is3v3Level);
			}
		}else{
			if(objNormal != null){
				objNormal.SetActive(true);
			}
			if(objPkBattle != null){
				objPkBattle.SetActive(false);
			}
		}

		// OnClose repeats these two checks, which keeps Pause and Resume paired; changing one
		// without the other would leave a level paused or resume one that was never paused.
		if(LevelBase.IsMultiPlayerLevel()) {
			return ;
		}
		if(LevelWorldBoss.current != null) {
			return ;
		}

		(LevelLoader.Instance.CurLevel as LevelBase).Pause();
	}

	protected override void OnClose()
	{
		if(LevelBase.IsMultiPlayerLevel()) {
			return ;
		}
		if(LevelWorldBoss.current != null) {
			return ;
		}
		
		(LevelLoader.Instance.CurLevel as LevelBase).Resume();
	}
	
	public void OnClickContinue()
	{
		// A true result is treated as a too-quick repeat click and is ignored.
		if (LuaHelp.CheckQuickClickTime()) {
			return ;
		}
		UIUtility.HidePanel("LevelPausedPanel");
	}
	
	public void OnClickRestart()
	{
		MessageBoxPanel.Show(GameLocalization.GetValue("ui_stage_restart"),string.Empty,MessageBoxButtonTypes.YesNo,
			(MessageBoxResultTypes result) => {
			if(result == MessageBoxResultTypes.Yes){
				UIUtility.HidePanel("LevelPausedPanel");
				LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Retry);
			}
		});
	}
	
	public void OnClickAbort()
	{
		// World boss and PK battles skip the confirmation and hand the abort to Lua, calling
		// ContinueBattle before OnClickAbort.
		if(LevelWorldBoss.current != null || ControllerPKBattle.Instance != null) {
			UIUtility.HidePanel("LevelPausedPanel");
			LuaSystem.Instance().RunScript("ContinueBattle()");
			LuaSystem.Instance().RunScript("OnClickAbort()");
			return;
		}
		// Club stages quit by sending a quit message with the player's id instead of going through
		// Lua.
		if (LevelClubStage.current != null) {
			UIUtility.HidePanel("LevelPausedPanel");
			MsgClubStage msg = new MsgClubStage();
			msg.CreateClubStageQuit(Player.mainPlayer.pid);
			msg.SendMsg();
			return ;
		}

		MessageBoxPanel.Show(GameLocalization.GetValue("ui_stage_abort"),string.Empty,MessageBoxButtonTypes.YesNo,
			(MessageBoxResultTypes result) => {
			if(result == MessageBoxResultTypes.Yes){
				// The pause flag is cleared before every exit path so that the fight does not stay
				// paused.
				FightMgr.pause = false;
				if(LevelWorldStage.current != null) {
					LuaSystem.Instance().RunScript("OnQuitWorldStage()");
					UIUtility.HidePanel("LevelPausedPanel");
					return;
				}
				if (LevelBase.IsMultiPlayerLevel() && FightMgr.Instance != null && ControllerGvE.Instance != null) {
					MsgGvE msg = new MsgGvE();
					msg.CreateGvEQuit(Player.mainPlayer.pid);
					msg.SendMsg();
				}
				if((LevelScript.Instance as LevelGuardScript) != null) {
					LevelGuardScript levelGuardScript = LevelScript.Instance as LevelGuardScript;
					// Tower-defense guard stages end through CallTDFinish(false) and return
					// without hiding this panel or running the Lua abort.
					if(levelGuardScript.isTDStage) {
						levelGuardScript.CallTDFinish(false);
						return;
					}
				}
				UIUtility.HidePanel("LevelPausedPanel");
				LuaSystem.Instance().RunScript("ContinueBattle()");
				LuaSystem.Instance().RunScript("OnClickAbort()");
			}
		});
	}

	public void OnClickGo()
	{
		// While auto-objective is running, a message is shown and the walk is refused.
		if(FightMgr.autoObjectiveWorking) {
			MessageBoxPanel.ShowMessage(TemplateLuaData.GetMessageFromLua("WB_IsHangUp"));
			return;
		}
		if(FightMgr.Instance.activeWarrior == null){
			return ;
		}
		var pos = FightMgr.Instance.activeWarrior.transform.position;
		LuaSystem.Instance().CacheCall("CWorldBattleMgr.WalkToNearPos",pos.x,pos.y,pos.z);
		UIUtility.HidePanel("LevelPausedPanel");
	}
}
