-- Template data kept in Lua, read by C# TemplateLuaData through the functions of the same names.

ConstTemplate = {
    Old_Player_Level = 15,
}

MessageTemplate = {
    errorAgreeCheck = "请先阅读并同意用户协议",
    loading_info = "加载中...",
    LeaveSafeZone = "你已离开安全区",
}

-- name -> { assetPath = ... }
UITextureTemplate = {}

-- entry -> { title, stageType, timeLimit, sceneEntryList, scoreTimeList, ... }
StageTemplate = {}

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
