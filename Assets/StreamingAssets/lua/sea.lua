-- The sea stages' hooks, called by the C# controllers by name. SeaBattle keeps how the fight went.
SeaBattle = { result = nil, canRevive = false, dugRelics = {} }

-- The fleet was lost; canRevive tells whether the player may revive it.
function OnBattleLose(canRevive)
    SeaBattle.result = "lose"
    SeaBattle.canRevive = canRevive
end

-- The stage's time ran out before the fight was won.
function OnGameTimeOut()
    SeaBattle.result = "timeout"
end

-- The captain dug up a relic of kind at (x, y, z).
function OnDigRelic(kind, x, y, z)
    table.insert(SeaBattle.dugRelics, { kind = kind, x = x, y = y, z = z })
end
