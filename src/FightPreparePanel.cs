/*
 * Opens a panel by name, pushes it onto the panel stack when it opens and pops it when it closes.
 */
using UnityEngine;

public class FightPreparePanel : PanelLogic {
	
	public static void OpenFightPreparePanel()
	{
		UIUtility.ShowPanel("FightPreparePanel");
	}
	
	protected override void OnOpen()
	{
		PanelStack.PushPanel(this, passiveCall, false);
	}

	protected override void OnClose()
	{
		PanelStack.PopPanel(this, passiveCall, false);
	}
	
	public void OnClickReadyCombat()
	{
		
	}
	public void OnClickRequestCombat()
	{	
		
	}
}
