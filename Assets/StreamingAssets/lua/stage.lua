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
