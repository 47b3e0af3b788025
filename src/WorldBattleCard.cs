using System;

/// <summary>
/// The player's state in the world battle.
/// </summary>
public class WorldBattleCard
{
    /// <summary>The camp the player fights for: 1 or 2; 0 before one is given.</summary>
    public int camp;
    public bool isInSafeZone;

    /// <summary>Called when the crystal the player carries changes.</summary>
    public Action onCrystalChange;

    private int mCrystal;

    /// <summary>The id of the crystal the player carries; 0 for none.</summary>
    public int crystal
    {
        get { return mCrystal; }
        set
        {
            if (mCrystal == value)
            {
                return;
            }
            mCrystal = value;
            if (onCrystalChange != null)
            {
                onCrystalChange();
            }
        }
    }
}
