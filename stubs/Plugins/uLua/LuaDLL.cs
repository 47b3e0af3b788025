// Stand-in for the uLua plug-in's LuaDLL, LuaTypes, LuaCSFunction and MonoPInvokeCallbackAttribute,
// over KeraLua's Lua 5.4 (the type numbers are the same as uLua's Lua 5.1).
using System;
using System.Text;

namespace LuaInterface
{
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    /// <summary>A C# function Lua can call: reads its arguments from the stack, returns how many values it pushed.</summary>
    public delegate int LuaCSFunction(IntPtr luaState);

    /// <summary>Marks callbacks for AOT platforms; nothing to do here.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    /// <summary>A Lua error raised from C# (luaL_error); the C# callback's caller turns it into a Lua error.</summary>
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }

    /// <summary>A Lua error that reached C# from a call into Lua.</summary>
    public class LuaScriptException : LuaException
    {
        public LuaScriptException(string message) : base(message)
        {
        }
    }

    public static class LuaDLL
    {
        /// <summary>The KeraLua view of a state pointer (the main state, or a coroutine of it).</summary>
        internal static KeraLua.Lua For(IntPtr L)
        {
            LuaState state = LuaState.main;
            if (state != null && state.L == L)
                return state.lua;
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            lua.Encoding = Encoding.UTF8;
            return lua;
        }

        public static int lua_gettop(IntPtr L)
        {
            return For(L).GetTop();
        }

        public static LuaTypes lua_type(IntPtr L, int index)
        {
            return (LuaTypes)(int)For(L).Type(index);
        }

        /// <summary>
        /// Raises a Lua error with the message and does not return. A longjmp over the C# frames would
        /// crash, so this throws; the callback's trampoline raises the error in Lua after C# has returned.
        /// </summary>
        public static void luaL_error(IntPtr L, string message)
        {
            throw new LuaException(message);
        }
    }
}
