/*
 * A treasure stage script whose controller setup simply uses the LevelPvEScript version.
 */
using UnityEngine;
using KFrame;

public class LevelTreasureStageScript : LevelPvEScript
{
    protected override ControllerPvE InitController()
    {
        return base.InitController();
    }
}
