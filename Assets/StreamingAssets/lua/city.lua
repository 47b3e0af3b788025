-- The city and the world map: called by CityScript, CityBuilding, CityWarriorController, the HUD
-- markers and the world battle.

-- The UI classes that C# reaches through GetUIClass(name).
UIClasses = {
    -- The main panel shows the auto-walk sign while the hero walks on his own.
    MainPanel = {
        autoWalking = false,
        UpdateAutoUI = function(self, walking) self.autoWalking = walking end,
    },
}

function GetUIClass(name)
    return UIClasses[name]
end

-- The toolbar: its PVE button opens the world map.
CToolBarPanel = {
    OnClickPve = function(self) WorldMapOpened = true end,
}

-- The city is ready and the camera looks at the hero: the scene entered last.
function OnSceneLoaded(entry)
    LoadedScene = entry
end

-- A building too far away to use: the hero is to walk there; it is clicked on arrival.
function WalkToNpc(npc)
    WalkTarget = npc
end

-- A talk building was clicked; true when the talk is handled here.
function OnNpcTalk(npc)
    TalkingNpc = npc
    return true
end

-- A port's marker was clicked.
function OnClickPortBuilding(name)
    ClickedPort = name
end

-- title level -> { iconPath = ... }
TitleTemplate = {}

function GetTitleFromLua(level)
    return TitleTemplate[level]
end

-- chapter -> { starTotal, lvlimit }: the stars of its stages (three each) and the level it opens at.
CampaignTemplate = {
    [1] = { starTotal = 9, lvlimit = 1 },
}

function GetCampaignTemplateData(chapter)
    return CampaignTemplate[chapter]
end

-- chapter -> stars won; chapter 0 is the first chapter.
ChapterScores = {}

function GetChapterScore(chapter)
    return ChapterScores[chapter] or 0
end

-- The chapter opened last: the one after the last with stars.
function IsNewlyChapter(chapter)
    local last = -1
    for c, score in pairs(ChapterScores) do
        if score > 0 and c > last then last = c end
    end
    return chapter == last + 1
end

-- The world battle: camp icons, crystals, mines.
Template = Template or {}

function Template.GetWBCampIconPathByCamp(camp)
    return "UI/WorldBattle/camp" .. camp
end

function Template.GetWbCrystalIconPathById(id)
    return "UI/WorldBattle/crystal" .. id
end

CWorldBattleMgr = {
    crystal = 0,
    GetWBCrystal = function() return CWorldBattleMgr.crystal end,
    OnClickMime = function(id) CWorldBattleMgr.openedMime = id end,
}
