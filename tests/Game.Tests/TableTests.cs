/*
 * Checks the template tables loaded from the host's data sets: lookups by key, the indexes and
 * maximums each table derives, reward and loot merging, hero card progression queries, and the
 * lookups for titles, stages, systems, items and random names. The constructor loads the data
 * sets, and xUnit makes a new instance for every test, so each test reads freshly loaded tables.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TableTests
{
    public TableTests() { Host.LoadDataSets(); }

    [Fact]
    public void TablesAnswerAndBuildTheirIndexes()
    {
        Assert.Equal("hero_101", WarriorCardTemplateData.GetTemplate(101).name);
        // An unknown entry gives null rather than throwing.
        Assert.Null(WarriorCardTemplateData.GetTemplate(999));
        Assert.True(TemplateDict<string, LocalizationTemplate>.HasTemplate("error_4"));
        Assert.False(TemplateDict<string, LocalizationTemplate>.HasTemplate("nope"));
        // GetAll keeps the order 1003, 1001, 1002, 2001, which is not sorted by entry.
        Assert.Equal(new[] { 1003, 1001, 1002, 2001 }, StageTemplateData.GetAll().Select(s => s.entry));
        Assert.Equal(new[] { 1, 2, 11, 12, 13 }, ShipBaseTemplateData.allEntrys);
        Assert.Equal("ship_1_again", ShipBaseTemplateData.GetTemplate(1).Name);
        Assert.Equal(2, MountCardRankTemplateData.maxRank);
        Assert.Equal(2, MountCardTrainTemplateData.maxRank);
        Assert.Equal(4, TitleTemplateData.maxLevel);
        Assert.Equal(3, ItemStarPropTemplateData.itemMaxStar);
        Assert.Equal(6, WarriorQualityTemplateData.maxQuality);
        MountCardRankTemplate rank = MountCardRankTemplateData.GetTemplate(2);
        // The offset column is read into a Vector3.
        Assert.Equal(new Vector3(0, 1, -1.5f), rank.sceneBoxOffsetVector3);
        // consumeList is keyed by item: key 5 maps to a count of 4.
        Assert.Equal(4, rank.consumeList[5]);
        Assert.Equal(new KeyValuePair<int, int>(5, 1), MountCardTrainTemplateData.GetTemplate(1).trainConsumeList[1]);
        Assert.Equal(new[] { 3, 1, 2 }, ShipCreatureTemplateData.GetTemplate(1).SkillLvArray);
        Assert.Equal(new[] { 0.5f, 0.25f }, StageExpSpawnTemplateData.GetTemplate(1).lootWeightTable);
        Assert.Equal(new[] { 1, 2, 3 }, TreasureStageTemplateData.GetTemplate(1).followerCondTable);
        // A row with no followers gives an empty table, not null.
        Assert.Empty(TreasureStageTemplateData.GetTemplate(2).followerCondTable);
        // A column a row leaves out reads as "".
        Assert.Equal("", TemplateDict<int, SceneTemplate>.GetTemplate(100001).description);
    }

    [Fact]
    public void RewardsMergeSortFilterAndTrim()
    {
        List<RewardTemplate> rewards = RewardTemplateData.GetRewards(new[] { 100, 200 }, true, true, 2);
        // Item 5 totals 5, of which 3 come from reward 100, and the list is cut to the 2 asked
        // for.
        Assert.Equal(new[] { (6, 1), (5, 5) }, rewards.Select(r => (r.itemEntry, r.itemCount)));
        // The merge works on copies: the table keeps its counts.
        Assert.Equal(3, RewardTemplateData.GetRewards(100).Single(r => r.itemEntry == 5).itemCount);
        // The 0 in the list and -1 as the last argument still return all 6 rows, ending with a
        // showPrority of 0.
        List<RewardTemplate> all = RewardTemplateData.GetRewards(new[] { 100, 0, 200 }, false, false, -1);
        Assert.Equal(6, all.Count);
        Assert.Equal(0, all.Last().showPrority);
        Assert.Equal(1, RewardTemplateData.GetReward(100).itemEntry);
        // An unknown reward id gives null.
        Assert.Null(RewardTemplateData.GetRewards(12345));

        Assert.Equal(new[] { 100, 200 }, LootTemplateData.GetLoots(10).Select(l => l.rewardEntry));
        Assert.Null(LootTemplateData.GetLoots(99));
        // Loot 10 gives 100 and 200, loot 11 gives 200, and the unknown 99 adds nothing.
        Assert.Equal(new[] { 100, 200, 200 }, LootTemplateData.GetLootRewards(new[] { 10, 11, 99 }));
    }

    [Fact]
    public void HeroCardProgression()
    {
        // 350 exp is level 3 for card 101, and 0 exp is level 0.
        Assert.Equal(3, ItemStarPropTemplateData.QueryLevelWithExp(101, 350));
        Assert.Equal(0, ItemStarPropTemplateData.QueryLevelWithExp(101, 0));
        Assert.Equal(0.5f, ItemStarPropTemplateData.GetExpBarValue(101, 1, 200));
        Assert.Equal("122", ItemStarPropTemplateData.GetStarLabelText(101, 1, 20));
        Assert.True(ItemStarPropTemplateData.IsMaxStarLevel(101, 3));
        Assert.Equal(15f, ItemStarPropTemplateData.GetProperty(101, 2).damage);

        Assert.Equal(0.5f, WarriorQualityTemplateData.GetSoulBarValue(101, 2, 10));
        Assert.Equal("ui_lock_acti_spell_desc_violet", WarriorQualityTemplateData.GetLockActiveSpellDescKey(7));
        Assert.True(WarriorQualityTemplateData.IsMaxQualityLevel(101, 6));
        Assert.False(WarriorQualityTemplateData.IsMaxQualityLevel(101, 3));

        // The skill rows are found through the card's index.
        Assert.Equal(502, PassiveSkillTemplateData.GetPassiveSkill(101, 50, 2, false).entry);
        Assert.Equal(504, PassiveSkillTemplateData.GetPassiveSkill(101, 50, 3, true).entry);
        // Card 102 has no row for this skill, so the lookup gives null.
        Assert.Null(PassiveSkillTemplateData.GetPassiveSkill(102, 50, 2, false));
        // Maps each skill id to its level at quality 3.
        Assert.Equal(new Dictionary<int, int> { { 50, 2 }, { 51, 1 } }, PassiveSkillTemplateData.GetPassiveSkillListByQuality(101, 3, false));
        Assert.True(PassiveSkillTemplateData.IsMaxSkillLevel(502, false));
        Assert.Equal(90000101, PassiveSkillTemplateData.GetSkillWakenId(101, true));

        WarriorCardTemplate card = WarriorCardTemplateData.GetTemplate(101);
        Assert.Equal("icon/hero_1002", card.GetWarriorIcon(1));
        Assert.Equal("icon/hero_1001", card.GetWarriorIcon(5));
        Assert.Equal("avatar/hero_1001", card.GetAvatarPath(0));
        Assert.Equal("texture/ui/job_warrior", card.GetWarriorJobIcon());
        Assert.Equal("halfbg/hero_1002", WarriorCardTemplateData.GetTemplate(102).GetWarriorHalfBGIcon(0));
    }

    [Fact]
    public void TitlesTeamStagesSystemsItemsAndNames()
    {
        // Title 3 asks for a mount the player lacks: the title is the last one earned, 2.
        Assert.Equal(2, TitleTemplateData.GetTitle(600, new[] { 3, 2, 0 }, new[] { 2, 1, 0 }, 0, 0).level);
        // With every requirement met, the title is the top level, 4, the table's maxLevel.
        Assert.Equal(4, TitleTemplateData.GetTitle(5000, new[] { 3, 3, 3 }, new[] { 3, 3, 3 }, 5, 5).level);
        // A null first array gives no title.
        Assert.Null(TitleTemplateData.GetTitle(5000, null, new int[3], 0, 0));
        Assert.Equal("title_2", TitleTemplateData.GetTitleByLevel(2).name);

        Assert.Equal(2, TeamAdditionTemplateData.GetAddition(AddType.Level, 25).entry);
        Assert.Equal(7, TeamAdditionTemplateData.GetAddition(AddType.Quality, 25).entry);

        // Returns 1001 then 1003, even though GetAll lists 1003 first.
        Assert.Equal(new[] { 1001, 1003 }, StageTemplateData.GetStages(1, 1).Select(s => s.entry));
        // Stage lookups with no match give an empty list, while the treasure lookup below gives
        // null.
        Assert.Empty(StageTemplateData.GetStages(9, 1));
        Assert.Equal(2, TreasureStageTemplateData.GetStages(1).Count);
        Assert.Null(TreasureStageTemplateData.GetStages(9));
        Assert.Equal(3002, StageExpSpawnTemplateData.GetTemplate(1001, 2).creatureEntry);
        // A missing index gives null.
        Assert.Null(StageExpSpawnTemplateData.GetTemplate(1001, 3));

        Assert.True(SystemRequestTemplateData.CanActiveSystem(SystemType.Mount, 5));
        // Level 10 is not enough for Wing, and Relic stays off even at 99.
        Assert.False(SystemRequestTemplateData.CanActiveSystem(SystemType.Wing, 10));
        Assert.False(SystemRequestTemplateData.CanActiveSystem(SystemType.Relic, 99));
        Assert.Equal(10, SystemRequestTemplateData.GetUnactiveTemplateByLevel(7).level);
        // Above every level in the table no locked system is left, so the result is null.
        Assert.Null(SystemRequestTemplateData.GetUnactiveTemplateByLevel(30));

        ItemTemplate potion = ItemTemplateData.GetItemByType(2, 1);
        Assert.Equal(5, potion.entry);
        Assert.Equal(2, ItemTemplateData.GetItemByType(1).Count);
        Assert.Equal(new Dictionary<int, int> { { 1, 100 }, { 2, 5 } }, potion.useCostMap);
        Assert.Equal("stage", potion.GetHDesc(1));
        // A missing index reads as an empty description.
        Assert.Equal("", potion.GetHDesc(2));
        Assert.Equal(7, potion.GetHLink(1));

        // A fixed seed makes the 20 draws repeat; every name comes from the three in the table,
        // and at least two of them differ.
        UnityEngine.Random.seed = 7;
        var names = Enumerable.Range(0, 20).Select(_ => SecondNameTemplateData.GetRandomSecondName()).Distinct().ToList();
        Assert.All(names, n => Assert.Contains(n, new[] { "name_a", "name_b", "name_c" }));
        Assert.True(names.Count > 1);
    }
}
