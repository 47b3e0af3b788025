/*
 * Holds icon, title and name widget references for a world ship HUD.
 */
using UnityEngine;

public class WorldShipHudPanel : HudPanelLogic
{
	public UITexture icon;
	
	public UILabel title;
	
	public UILabel name;
	
	void Start ()
	{
		
	}
}
