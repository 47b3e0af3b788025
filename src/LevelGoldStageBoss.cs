/*
 * A boss creature whose empty overrides make it ignore hit-back and throw-back knockback.
 */
using UnityEngine;
using KFrame;

public class LevelGoldStageBoss : Creature
{
    public override void HitBack(GameUnit source, float v)
    {
    }

    public override void ThrowBack(GameUnit source, float time, float dist)
    {
    }
}
