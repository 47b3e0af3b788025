/*
 * A gold-stage script with a fixed creature count. On Start it locks joystick control for 4.5
 * seconds, then shows the gold-stage tip 2.5 seconds after control returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KFrame;

public class LevelGoldStageScript : LevelPvEScript
{
    /// <summary>
    /// Returned as-is as the scene creature count; set it in the inspector.
    /// </summary>
    public int creatureCount = 1;

    public override int GetSceneCreatureCount()
    {
        return creatureCount;
    }

    protected override ControllerPvE InitController()
    {
        return base.InitController();
    }

    IEnumerator Start()
    {
        KofJoystickEvent.IsEnableControl = false;
        yield return new WaitForSeconds(1f);

        yield return new WaitForSeconds(3.5f);
        KofJoystickEvent.IsEnableControl = true;

        yield return new WaitForSeconds(2.5f);
        UIUtility.ShowPanel("VoiceoverLablePanel");

        VoiceoverLablePanel.ShowForSeconds(GameLocalization.GetValue("ui_stageTips_Gold"));

    }
}
