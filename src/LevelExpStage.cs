/// <summary>
/// The experience stage (stage type 4): a treasure stage whose scenes pay out experience waves.
/// </summary>
public class LevelExpStage : LevelTreasureStage
{
    public LevelExpStage(int stageEntry, int[] team, int inviteId, int[] rewardEntries, TreasureStageTemplate stageTemplate)
        : base(stageEntry, team, inviteId, rewardEntries, stageTemplate)
    {
    }
}
