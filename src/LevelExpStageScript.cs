/*
 * Runs an experience stage as a timed series of creature waves. Init attaches a CreatureLoader to
 * each spawn point found under spawnPointRoot, shuffles the waves, splits the level's remaining
 * item rewards across them by weight, and starts Play. Play shows a tip, runs WaveState, then
 * marks the mission complete and ends the level. WaveState spawns each wave on shuffled spawners
 * and waits until the wave is cleared or times out. It also sets currentWave, which
 * RequestItemLoot reads to hand out that wave's share of loot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KFrame;

public class LevelExpStageScript : LevelTreasureStageScript
{
    /// <summary>
    /// Each wave's spawnIds list gives the spawn template ids for that wave, and its weight sets
    /// its share of the item rewards.
    /// </summary>
    public List<LevelExpStageWaveInfo> waveInfos = new List<LevelExpStageWaveInfo>();
    public Transform spawnPointRoot;
    public string spawnPointPrefix = "monsterSpawnPoint";
    /// <summary>
    /// Init looks for children named prefix plus index from 0 up to this count minus one, such as
    /// monsterSpawnPoint0 to monsterSpawnPoint7, and skips any name that is not found.
    /// </summary>
    public int spawnPointMaxCount = 8;
    /// <summary>
    /// waveTime is how many seconds a wave lasts before its survivors escape; waveWaitTime is the
    /// pause between waves, which is skipped after the last one.
    /// </summary>
    public int waveTime = 10;
    public int waveWaitTime = 2;
    /// <summary>
    /// Indexed the same way as waveInfos after the shuffle; it stays empty if BuildItemLoots
    /// returns early, and RequestItemLoot then gives nothing.
    /// </summary>
    List<ItemLoots> itemLootByWave = new List<ItemLoots>();
    List<CreatureLoader> spawners = new List<CreatureLoader>();
    int currentWave = 0;
    
    class ItemLoots{
        public List<RewardTemplate> rewards = new List<RewardTemplate>();
    }
    void OnDestroy()
    {
        StopAllCoroutines();
    }

    public override void Init()
    {
        base.Init();
        

        for (var i = 0; i < spawnPointMaxCount; ++i)
        {
            var path = string.Format("{0}{1}", spawnPointPrefix, i);
            var spawnpoint = spawnPointRoot.FindChild(path);
            if (spawnpoint != null)
            {
                var loader = spawnpoint.gameObject.AddComponent<CreatureLoader>();
                loader.createDelay = -1;
                spawners.Add(loader);
            }
        }
        
        // Waves are shuffled before their loot shares are built, so each wave keeps its own share.
        AlgorithmUtils.Shuffle4List<LevelExpStageWaveInfo>(ref waveInfos);
        BuildItemLoots();

        StartCoroutine(Play());
    }

    /// <summary>
    /// Counts every listed spawn id in every wave, whether or not WaveState finds a template or a
    /// free spawner for it.
    /// </summary>
    public override int GetSceneCreatureCount()
    {
        int count = 0;
        for (int i = 0; i < waveInfos.Count; i++)
        {
            if (waveInfos[i] != null)
                count += waveInfos[i].spawnIds.Count;
        }

        return count;
    }

    /// <summary>
    /// Each wave gets its weight over the total weight of every reward count, truncated, and the
    /// last wave takes whatever is left in itemLootLeft, so the shares add up to the full count.
    /// Example: weights 1, 1 and 2 with 10 items give 2, then 2, then the remaining 6.
    /// </summary>
    void BuildItemLoots()
    {
        LevelPvE level = LevelLoader.Instance.CurLevel as LevelPvE;
        if (level == null || level.leftItemRewards == null)
            return;

        float totalWeight = 0;
        waveInfos.ForEach(wi => totalWeight += wi.weight);

        // Parallel to level.leftItemRewards by index j and holds the count still undistributed for
        // each reward.
        List<int> itemLootLeft = new List<int>();
        level.leftItemRewards.ForEach(rt => itemLootLeft.Add(rt.itemCount));
        for (int i = 0; i < waveInfos.Count; ++i)
        {
            ItemLoots loot = new ItemLoots();
            float ratio = waveInfos[i].weight / totalWeight;
            for (int j = 0; j < level.leftItemRewards.Count; ++j)
            {
                var reward = new RewardTemplate(level.leftItemRewards[j]);
                if (i == waveInfos.Count - 1)
                {
                    //Last wave give out all remaining item loots
                    reward.itemCount = itemLootLeft[j];
                }
                else
                {
                    reward.itemCount = (int)(ratio * reward.itemCount);
                    itemLootLeft[j] -= reward.itemCount;//substract the given amount from remaining
                }
                loot.rewards.Add(reward);
            }
            itemLootByWave.Add(loot);
        }
    }

    /// <summary>
    /// creature.lootWeight holds the spawn template entry that SpawnCreature stored. Each
    /// lootWeightTable[j] is rolled on its own as the chance to get reward j of the current wave,
    /// so the table must be no longer than the wave's reward list. The returned list holds the
    /// wave's own RewardTemplate objects. Rewards with a zero count are left out.
    /// </summary>
    public List<RewardTemplate> RequestItemLoot(Creature creature)
    {
        List<RewardTemplate> loot = new List<RewardTemplate>();
        if (currentWave < itemLootByWave.Count)
        {
            ItemLoots waveLoot = itemLootByWave[currentWave];
            int spawnEntry = (int)creature.lootWeight;
            var tpl = TemplateDict<int, StageExpSpawnTemplate>.GetTemplate(spawnEntry);
            if (tpl != null && tpl.lootWeightTable != null)
            {
                for (int j = 0; j < tpl.lootWeightTable.Length; ++j)
                {
                    if (Random.Range(0, 1.0f) < tpl.lootWeightTable[j])
                    {
                        var curLoot = waveLoot.rewards[j];
                        if (curLoot.itemCount > 0)
                            loot.Add(curLoot);
                    }
                }
            }
        }
        return loot;
    }

    void SpawnCreature(CreatureLoader spawner, StageExpSpawnTemplate spawnTpl, System.Action<Creature> onLoaded)
    {
        // Stores the template entry so that RequestItemLoot can look up the loot table later.
        spawner.lootWeight = spawnTpl.entry;
        spawner.creatureEntry = spawnTpl.creatureEntry;
        spawner.CreateNow(onLoaded);
    }

    IEnumerator Play()
    {
        // The two waits add up to 6.5 seconds before the stage tip appears.
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(5.5f);

        UIUtility.ShowPanel("VoiceoverLablePanel");

        VoiceoverLablePanel.ShowForSeconds(GameLocalization.GetValue("ui_stageTips_Exp"));

        yield return StartCoroutine(WaveState());
        
        LevelPvE.current.missionComplete = true;
        UIUtility.HidePanel("VoiceoverLablePanel");

        yield return new WaitForSeconds(5f);
        LevelLoader.Instance.EndLevel();
    }

    IEnumerator WaveState()
    {
        List<GameUnit> units = new List<GameUnit>();

        for (int wave = 0; wave < waveInfos.Count;)
        {
            currentWave = wave;
            units.Clear();

            // Reshuffling each wave spreads creatures over different spawn points.
            AlgorithmUtils.Shuffle4List<CreatureLoader>(ref spawners);
            int spawnCount = 0;
            for (int i = 0; i < waveInfos[wave].spawnIds.Count; ++i)
            {
                var tpl = StageExpSpawnTemplateData.GetTemplate(LevelTreasureStage.current.entry, waveInfos[wave].spawnIds[i]);
                // spawnCount never exceeds i, so spawners[spawnCount++] stays in range. Ids whose
                // template is missing are skipped without using up a spawner.
                if (tpl != null && i < spawners.Count)
                {
                    SpawnCreature(spawners[spawnCount++], tpl, (creature) => 
                    {
                        units.Add(creature);
                    });
                }
            }
            
            // Loading is asynchronous, so the wave timer only starts once every loader callback
            // has added its creature.
            while (units.Count < spawnCount)
                yield return null;

            float timer = 0;
            while (true)
            {
                // A null unit counts as dead, which covers creatures whose objects were already
                // destroyed.
                bool allDead = units.TrueForAll(u => u == null || u.isDead);
                if (timer >= waveTime || allDead)
                {
                    foreach (GameUnit u in units)
                    {
                        if (u != null && !u.isDead)
                        {
                            // Survivors play their escape animation and are removed 1.2 seconds
                            // later.
                            u.animator.CrossFade("Escape", 0);
                            Destroy(u.gameObject, 1.2f);
                        }
                    }
                    break;
                }

                timer += Time.deltaTime;
                yield return null;
            }

            if (wave < waveInfos.Count - 1)
                yield return new WaitForSeconds(waveWaitTime);
            ++wave;
        }
    }
}
