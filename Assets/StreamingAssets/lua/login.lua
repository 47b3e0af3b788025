-- Login: called by LoginPanel.

-- Channel name -> logo asset shown on the login panel; a channel without one shows no logo.
LogoPaths = {}

function GetLogoPath(channel)
    return LogoPaths[channel]
end

-- The scenes a login goes on to: Scene.REGIST_ID (the role is made there) and Scene.CITY_ID.
RegistSceneId = 200001
CitySceneId = 400001

-- The account signed in on the chosen server; GameClient holds its pid and token. An account with
-- a pid has a player and goes to the city; a new one (pid 0) plays the guide stage and then makes
-- its role.
function OnLoginBegin(name, serverToken, sdkToken)
    LoginInfo = { name = name, serverToken = serverToken, sdkToken = sdkToken }
    LuaHelp.isLogin = true
    if GameClient.pid == 0 then EnterGuideStage() else EnterCity() end
end

-- The main player is requested; the city loads once he is here.
function EnterCity()
    PlayerUtility.RequestMainPlayer(function(player)
        LuaHelp.ChooseLevel(CitySceneId)
    end)
end

-- The guide player, with a random name from the second-name table, is the main player while the
-- guide stage is played; at its end the role scene loads.
function EnterGuideStage()
    LoginInfo.nickname = RandomNameScript.RandomMaleName()
    CreateHeroIndex = 1
    PlayerUtility.CreatePlayer({ uid = 0, token = LoginInfo.serverToken, idservice = tonumber(LuaHelp.ServerID) or 0,
        wbid = 0, title = 1, name = LoginInfo.nickname, level = 1 })
    LuaHelp.EnterGuideStage(function()
        LuaHelp.EndCurLevel()
        LuaHelp.ChooseLevel(RegistSceneId)
    end)
end

-- Back to the login scene after a logout: the account is forgotten.
function OnLogout()
    LoginInfo = nil
    LuaHelp.isLogin = false
    PlayerUtility.LogoutMainPlayer()
end

-- Role creation: the carousel's heroes by slot (1-based), their jobs, and the slot facing the
-- player, which RoleCreate reports after each turn.
CreateHeroAvatarIds = { 1001, 1002, 1003 }
CreateHeroJobs = { 1, 2, 3 }
CreateHeroIndex = 1

function OnCreateHeroSelected(index)
    CreateHeroIndex = index
end

function GetCreateHeroAvatarId()
    return CreateHeroAvatarIds[CreateHeroIndex]
end

-- The role scene's create button: the player is made on the server with the facing hero's job and
-- the nickname (the guide player's name unless one is given), then the city loads.
function CreateRole(nickname)
    PlayerUtility.CreateMainPlayer(CreateHeroJobs[CreateHeroIndex], nickname or LoginInfo.nickname, function(player)
        LuaHelp.ChooseLevel(CitySceneId)
    end)
end
