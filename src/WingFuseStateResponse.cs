/// <summary>
/// Data holders for wing rank upgrade results and fuse cooldown state; incrBlessPoint starts at -1.
/// </summary>
public class SimulateUpgradeWingCardRankResponse
{
	public int count;
	public bool isRankUp;
	public int incrBlessPoint = -1;
}

internal class UpgradeWingCardRankResp
{
	public bool isRankUp;
	public IncrField blessPoint;
}

public class WingFuseStateResponse
{
	public CooldownField cooldown;
	public long totalSeconds;
}
