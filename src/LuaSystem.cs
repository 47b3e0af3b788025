using System;
using System.Collections.Generic;
using System.Reflection;
using LuaInterface;
using UnityEngine;

/// <summary>
/// The game's Lua runtime: one state that runs main.lua from GameAssetConfig.assetLuaRoot with the
/// generated *Wrap bindings registered, and calls global Lua functions by name.
/// </summary>
public class LuaSystem
{
    private static LuaSystem instance;

    private LuaScriptMgr luaMgr;
    private Dictionary<string, LuaFunction> functions = new Dictionary<string, LuaFunction>();

    public static LuaSystem Instance()
    {
        if (instance == null)
        {
            instance = new LuaSystem();
            instance.Init();
        }
        return instance;
    }

    private void Init()
    {
        luaMgr = new LuaScriptMgr(GameAssetConfig.assetLuaRoot);
        Singleton<LuaScriptMgr>.Instance = luaMgr;
        Bind(luaMgr.lua.L);
        try
        {
            luaMgr.DoFile("main");
        }
        catch (LuaScriptException e)
        {
            Debug.LogError("main.lua: " + e.Message);
        }
    }

    /// <summary>
    /// Registers every generated binding of the game: the classes named *Wrap with a static Register(IntPtr).
    /// </summary>
    private static void Bind(IntPtr L)
    {
        foreach (Type type in typeof(LuaSystem).Assembly.GetTypes())
        {
            if (!type.Name.EndsWith("Wrap"))
                continue;
            MethodInfo register = type.GetMethod("Register", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(IntPtr) }, null);
            if (register != null)
                register.Invoke(null, new object[] { L });
        }
    }

    /// <summary>
    /// Calls the global Lua function funcName, looked up once, and returns its results (numbers as
    /// double). Null when Lua has no such function; a Lua error is thrown as LuaScriptException.
    /// </summary>
    public object[] CacheCall(string funcName, params object[] args)
    {
        LuaFunction func;
        if (!functions.TryGetValue(funcName, out func))
        {
            func = luaMgr.GetLuaFunction(funcName);
            if (func == null)
            {
                Debug.LogError("Lua function not found: " + funcName);
                return null;
            }
            functions[funcName] = func;
        }
        return func.Call(args);
    }

    /// <summary>Runs a piece of Lua code.</summary>
    public object[] RunScript(string script)
    {
        return luaMgr.DoString(script);
    }
}
