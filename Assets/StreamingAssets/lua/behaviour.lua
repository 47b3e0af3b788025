-- Behaviours driven from Lua (LuaBehaviour, LuaUnit), by instance id. Their handlers (OnCreateHud,
-- CastEnd, AppearEnd, ...) come from BehaviourManager.script, the script of the behaviours started
-- from now on, or are set on one; the C# side reports the behaviour's events here.
BehaviourManager = { behaviours = {}, script = {} }

function BehaviourManager.OnStart(id, cs)
    BehaviourManager.behaviours[id] = setmetatable({ cs = cs, messages = {} }, { __index = BehaviourManager.script })
end

function BehaviourManager.OnDestroy(id)
    BehaviourManager.behaviours[id] = nil
end

function BehaviourManager.Get(id)
    return BehaviourManager.behaviours[id]
end

-- The behaviour's head panel has loaded.
function BehaviourManager.OnCreateHud(id)
    BehaviourManager.CheckUnitMessage(id, "OnCreateHud")
end

-- An event of the behaviour (an animation event, CastEnd, AppearEnd): kept, and passed to its handler.
function BehaviourManager.CheckUnitMessage(id, name, param)
    local b = BehaviourManager.behaviours[id]
    if not b then return end
    table.insert(b.messages, name)
    local handler = b[name]
    if handler then handler(b, param) end
end

-- The answer to LuaHelp.Request: the last one of each path, handed to whoever waits for it.
RequestResults = {}
RequestHandlers = {}

-- handler(code, data) gets the next answer to path.
function OnRequest(path, handler)
    RequestHandlers[path] = handler
end

function OnRequestResult(path, code, data)
    RequestResults[path] = { code = code, data = data }
    local handler = RequestHandlers[path]
    RequestHandlers[path] = nil
    if handler then handler(code, data) end
end

-- The JSON lines the long connection brings (LuaHelp.AddTcpJsonClient), kept in order.
TcpJsonMessages = {}

function OnTcpJsonMsg(line)
    table.insert(TcpJsonMessages, line)
end
