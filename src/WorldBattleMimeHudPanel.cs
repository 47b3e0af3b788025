/*
 * Shows one of two camp icons: setting camp to 1 or 2 activates the matching texture and hides the
 * other, and any other value hides both.
 */
using UnityEngine;

public class WorldBattleMimeHudPanel : HudPanelLogic
{	
	public UITexture objCamp1;
	public UITexture objCamp2;
	
	private int _camp;
	public int camp
	{
		set
		{
			_camp = value;
			if (objCamp1 != null)
			{
				objCamp1.gameObject.SetActive(_camp == 1);
			}
			if (objCamp2 != null)
			{
				objCamp2.gameObject.SetActive(_camp == 2);
			}
		}
	}
	
	void Awake()
	{
		
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	
}
