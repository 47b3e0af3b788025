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

-- LuaHelp.RefreshUI: each UI class that can redraw itself does.
function RefreshUI()
    for _, ui in pairs(UIClasses) do
        if ui.Refresh then ui:Refresh() end
    end
end

-- The toolbar: its PVE button opens the world map.
CToolBarPanel = {
    OnClickPve = function(self) WorldMapOpened = true end,
}

-- The city is ready and the camera looks at the hero: the scene entered last.
function OnSceneLoaded(entry)
    LoadedScene = entry
end

-- A building too far away to use: the hero walks to it, then uses it as if clicked there.
function WalkToNpc(npc)
    LuaHelp.WalkTo(npc.gameObject, function() npc:OnClick() end)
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

-- world-map chapter (0 is the first) -> { starTotal, lvlimit, stages }: the stars of its stages
-- (three each), the level it opens at and its stages.
CampaignTemplate = {
    [0] = { starTotal = 9, lvlimit = 1, stages = { 1001, 1002, 1003 } },
    [1] = { starTotal = 3, lvlimit = 1, stages = { 2001 } },
}

function GetCampaignTemplateData(chapter)
    return CampaignTemplate[chapter]
end

-- The stars the main player has won in the chapter's passed stages.
function GetChapterScore(chapter)
    local campaign, score = CampaignTemplate[chapter], 0
    for _, entry in ipairs(campaign and campaign.stages or {}) do
        local stage = Player.mainPlayer and Player.mainPlayer:GetStage(entry)
        if stage and stage.isPassed then score = score + stage.score end
    end
    return score
end

-- The chapter opened last: the one after the last with stars.
function IsNewlyChapter(chapter)
    local last = -1
    for c in pairs(CampaignTemplate) do
        if c > last and GetChapterScore(c) > 0 then last = c end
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

-- The world battle, fought in the city: the crystal the hero carries and the exp he may still earn
-- there (as the server tells), and the battle points {x, y, z}.
CWorldBattleMgr = {
    crystal = 0,
    expRemain = 0,
    points = { { 50, 0, 80 }, { 80, 0, 50 } },
    GetWBCrystal = function() return CWorldBattleMgr.crystal end,
    OnClickMime = function(id) CWorldBattleMgr.openedMime = id end,
    GetExpReaminText = function() return string.format(GetMessageFromLua("WB_ExpRemain"), CWorldBattleMgr.expRemain) end,
}

-- The pause panel's Go: the hero, at (x, y, z), walks to the battle point nearest him.
function CWorldBattleMgr.WalkToNearPos(x, y, z)
    local near, nearest
    for _, p in ipairs(CWorldBattleMgr.points) do
        local d = (p[1] - x) ^ 2 + (p[2] - y) ^ 2 + (p[3] - z) ^ 2
        if not nearest or d < nearest then near, nearest = p, d end
    end
    LuaHelp.WalkToPos(near[1], near[2], near[3])
end
