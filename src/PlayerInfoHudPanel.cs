/*
 * Each frame, shows name, level, VIP level, a title badge and a player-info button for the Warrior
 * given as the HUD target's parameter. The badge is rebuilt only when the title level changes: the
 * old instance is destroyed, then a prefab is loaded from a path in the Lua title table and
 * attached under playerTitle. The info button is hidden for the local player's own warrior and for
 * half a second after a click.
 */
using UnityEngine;

public class PlayerInfoHudPanel : HudPanelLogic {

	public UILabel	playerNameLabel;
	public UILabel	playerLevelLabel;
	public UILabel	playerVipLevel;
	public UISpriteEx playerVipBg;

	public GameObject	checkPlayerInfo;

	public	GameObject	playerTitle;

	private Warrior		curWarrior;

	private GameObject	playerTitleLevel = null;
	/// <summary>
	/// Starts at 0, so a title level of 0 loads nothing on the first frame, while any other level
	/// triggers a load.
	/// </summary>
	private int 		lastLevel = 0;
	
	private float disappearCheckButton = 0.0f;
	
	public override void Update ()
	{
		base.Update ();

		if(hudTarget == null) return;

		curWarrior = hudTarget.hudPanelParam as Warrior;

		if( curWarrior == null ) return;

		if( curWarrior.warriorCard == null || curWarrior.warriorCard.player == null )
			return ;

		if (playerNameLabel != null)
			playerNameLabel.text = curWarrior.warriorCard.player.nickname;
		
		if (playerLevelLabel != null) 
			playerLevelLabel.text = curWarrior.warriorCard.player.level.ToString();

		// Level 0 destroys the warrior's own GameObject, not just this plate, before any VIP or
		// title work.
		if( curWarrior.warriorCard.player.level == 0 ){

			Destroy(curWarrior.gameObject);

			return;

		}

		#region 
		
		if (playerVipLevel != null) {
			int vipLevel = curWarrior.warriorCard.player.vipLevel;
			if (vipLevel <= 0) {
				playerVipLevel.text = "-";
				// Assumes playerVipBg is assigned whenever playerVipLevel is.
				playerVipBg.isEnabled = false;
			}
			else {
				playerVipLevel.text = vipLevel.ToString();
				playerVipBg.isEnabled = true;
			}
		}
		
		int nextLevel = (curWarrior.warriorCard.player as Player).GetTitle().level;

		if( nextLevel != lastLevel && playerTitle != null ){
			
			if(playerTitleLevel)
				DestroyImmediate(playerTitleLevel);
			
			// Set before the asynchronous load, so a missing or empty icon path is not tried again
			// until the title level changes.
			lastLevel = nextLevel;
			//生成带等级的说明板
			
			LuaInterface.LuaTable tblTitleData = TemplateLuaData.GetTitleFromLua(nextLevel) as LuaInterface.LuaTable;
			string iconpath = null;
			if( null != tblTitleData ){
				iconpath = tblTitleData["iconPath"] as string;
			}
			
			if( null != iconpath && iconpath.Length > 0 ){
				
				AssetLoader.LoadBy( this.gameObject , iconpath , (Object obj)=>{
					
					if( playerTitle != null ){
						
						playerTitleLevel = Instantiate(obj) as GameObject;
						
						playerTitleLevel.transform.AttachTo( playerTitle.transform , true );
						
					}
					
				} , GameAsset.AssetLoadPriority.Immediate , null , true );
				
			}
			
		}

		#endregion
		
		#region
		
		// Until CityWarriorController has the main warrior no plate counts as the player's own;
		// then its card and player are assumed non-null.
		if (CityWarriorController.warrior != null && CityWarriorController.warrior.warriorCard.player.pid == curWarrior.warriorCard.player.pid) {
			if(checkPlayerInfo != null){
				checkPlayerInfo.SetActive(false);
			}
			return;
		}

		if (curWarrior.showPlayerInfoButton && (Time.time - disappearCheckButton ) > 0.5f) 
		{
			if(checkPlayerInfo != null){
				checkPlayerInfo.SetActive(true);
			}
		} 
		else 
		{
			if(checkPlayerInfo != null){
				checkPlayerInfo.SetActive(false);
			}
		}
		
		#endregion
	}
	
	public void OnClickOpenPlayerInfo()
	{
		checkPlayerInfo.SetActive(false);
		disappearCheckButton = Time.time;
	}
}
