/*
 * Labels a port building with a Lua message keyed by its GameObject name, and passes that name to
 * Lua's OnClickPortBuilding on click.
 */
using UnityEngine;

public class PortBuildingHudPanel : HudPanelLogic {
	
	public UILabel lblName;
	
	private string buildingName;
	
	void Start()
	{
		if(hudTarget != null){
			buildingName = TemplateLuaData.GetMessageFromLua(hudTarget.gameObject.name);
			lblName.text = buildingName;
		}
	}
	
	public void OnClickButton()
	{
		if (buildingName == null)
		{
			return;
		}
		
		LuaSystem.Instance().CacheCall( "OnClickPortBuilding" , hudTarget.gameObject.name );
	}
}
