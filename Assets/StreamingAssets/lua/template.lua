-- Template data kept in Lua, read by C# TemplateLuaData through the functions of the same names.

ConstTemplate = {
    Old_Player_Level = 15,
}

MessageTemplate = {
    errorAgreeCheck = "请先阅读并同意用户协议",
    loading_info = "加载中...",
    LeaveSafeZone = "你已离开安全区",
    WB_ExpRemain = "今日剩余经验：%d",
    WB_IsHangUp = "挂机中，不能前往",
}

-- name -> { assetPath, description }: the city's building markers.
UITextureTemplate = {
    Npc = { assetPath = "UI/npc", description = "Old Man" },
}

-- entry -> { title, stageType (3 treasure or gold, 4 exp), timeLimit (seconds, -1 none), rewardGold,
-- lootEntry (the LootTemplate rows of its item rewards, 0 none), sceneEntryList, scoreTimeList }.
-- A star rule is "type,value": 1 always, 2 done in under value seconds, 3 the hero keeps value % of
-- his hp, 4 every hero alive. The club stage reads its scenes.
StageTemplate = {
    [1] = { title = "treasure_1", stageType = 3, timeLimit = 120, rewardGold = 500, lootEntry = 10, sceneEntryList = { "410004" }, scoreTimeList = { "1", "2,60", "3,50", "4" } },
    [2] = { title = "treasure_2", stageType = 3, timeLimit = 120, rewardGold = 800, lootEntry = 11, sceneEntryList = { "410004" }, scoreTimeList = { "1", "2,60", "3,50", "4" } },
    [3] = { title = "gold_1", stageType = 3, timeLimit = 90, rewardGold = 1000, lootEntry = 0, sceneEntryList = { "410004" }, scoreTimeList = { "1", "2,45", "4" } },
    [1001] = { title = "stage_1", stageType = 4, timeLimit = -1, rewardGold = 0, lootEntry = 10, sceneEntryList = { "410004" }, scoreTimeList = { "1", "4" } },
    [900001] = { title = "club_1", sceneEntryList = { "410004" } },
}

-- key -> text
SpellLocalizationTemplate = {}

function GetConstFromLua(name)
    return ConstTemplate[name] or 0
end

-- A missing key gives the key itself, like GameLocalization.
function GetMessageFromLua(key)
    return MessageTemplate[key] or key
end

function GetUITextureTemplateData(name)
    return UITextureTemplate[name]
end

function GetStageTemplateData(entry)
    return StageTemplate[entry]
end

function GetSpellLocalizationNameFromLua(key)
    return SpellLocalizationTemplate[key] or key
end
