using System.Collections.Generic;

/// <summary>
/// One wave of an experience stage: its share of the loot (by weight) and the StageExpSpawnTemplate
/// spawn entries it spawns.
/// </summary>
[System.Serializable]
public class LevelExpStageWaveInfo
{
    public float weight = 1f;
    public List<int> spawnIds = new List<int>();
}
