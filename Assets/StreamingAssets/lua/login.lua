-- Login: called by LoginPanel.

-- Channel name -> logo asset shown on the login panel; a channel without one shows no logo.
LogoPaths = {}

function GetLogoPath(channel)
    return LogoPaths[channel]
end

-- The account signed in on the chosen server; later requests use its tokens.
function OnLoginBegin(name, serverToken, sdkToken)
    LoginInfo = { name = name, serverToken = serverToken, sdkToken = sdkToken }
end

-- Back to the login scene after a logout: the account is forgotten.
function OnLogout()
    LoginInfo = nil
end

-- Role creation: the carousel's heroes by slot (1-based) and the slot facing the player, which
-- RoleCreate reports after each turn.
CreateHeroAvatarIds = { 1001, 1002, 1003 }
CreateHeroIndex = 1

function OnCreateHeroSelected(index)
    CreateHeroIndex = index
end

function GetCreateHeroAvatarId()
    return CreateHeroAvatarIds[CreateHeroIndex]
end
