-- The stages: entered from here, left from the fight's pause panel (LevelPausedPanel), asked about
-- by the scene triggers (SceneTriggerBase).

-- stage entry -> stars won; the stage entered last.
StageScores = {}
CurrentStage = nil

function StartStage(entry)
    CurrentStage = entry
    LuaHelp.EnterStage(entry, 0, "")
end

-- True when the stage being played was won before: its one-time triggers stay off.
function IsThisStageOpen()
    return (StageScores[CurrentStage] or 0) > 0
end

-- The fight goes on: the game and the level's clock run again.
function ContinueBattle()
    LuaHelp.SetGamePause(false)
    LuaHelp.ResumeLevel()
end

-- The player gives the level up: the fight runs again, then the level is left for the city.
function OnClickAbort()
    ContinueBattle()
    LuaHelp.QuitGVE()
end

-- The same for a world stage, whose pause panel closes after this: the stage is left a frame later.
function OnQuitWorldStage()
    ContinueBattle()
    local closing = true
    LuaHelp.StartCoroutine(function()
        if closing then
            closing = false
            return true
        end
        LuaHelp.QuitGVE()
    end)
end
