-- The hero stages' results, reported by the C# levels by name. Each keeps how its last fight ended.

-- A treasure, gold or exp stage ended after elapsed seconds with the gold taken and the stars won;
-- normalEnd is 1 on a normal end, 0 on a time-out or escape.
function OnTreasureWin(elapsed, gold, stars, normalEnd)
    TreasureResult = { elapsed, gold, stars, normalEnd }
end

-- An arena fight ended: the heroes' entries and hp ratios of both sides, and whether time ran out.
function SetPvPFinishState(win, ids, hps, enemyIds, enemyHps, timeout)
    PvPResult = { win = win, ids = ids, hps = hps, enemyIds = enemyIds, enemyHps = enemyHps, timeout = timeout }
end

-- The world boss fight ended.
function OnTournamentResult(win)
    WBResult = win
end

-- The damage each unit dealt since LuaHelp.ClearAllDamage, as JSON of pid -> damage; LuaHelp.GetAllDamage reports it here.
function OnAllDamage(damages)
    AllDamage = damages
end

-- The stages entered from here, left from the fight's pause panel (LevelPausedPanel), asked about
-- by the scene triggers (SceneTriggerBase).

function StartStage(entry)
    LuaHelp.EnterStage(entry, 0, "")
end

-- True when a campaign stage is being played (LevelStage.current, however it was entered) and the
-- main player's stage records (the server's answer) have it as passed: its one-time triggers stay off.
function IsThisStageOpen()
    local stage = LevelStage.current
    return stage ~= nil and Player.mainPlayer:IsStagePassed(stage.entry)
end

-- A stage was won (LevelWorldBoss.FinishStage): its entry, then the seconds the fight took and 1 for
-- a normal end.
function OnFinishStage(entry)
    FinishedStage = entry
end

function OnBattleWin(elapsed, normalEnd)
    BattleWinResult = { elapsed, normalEnd }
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
