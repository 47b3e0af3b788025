-- The game's main script, run once by LuaSystem. The C# side calls the global functions below by name.
require "template"
require "login"
require "sea"
require "stage"
require "city"
require "behaviour"

-- After every scene load, before the engine unloads unused assets: frees what Lua no longer holds.
function LuaGC()
    collectgarbage("collect")
end

-- A scene other than login and register has been entered.
function OnEnterScene(entry)
    CurSceneEntry = entry
end

-- The text the loading screen shows while the next scene loads.
function GLGetLoadingInfo()
    return GetMessageFromLua("loading_info")
end
