// Stand-in for the uLua plug-in's LuaBase, LuaTable and LuaFunction: C# handles on Lua values,
// kept in the Lua registry until disposed.
using System;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    public abstract class LuaBase : IDisposable
    {
        internal readonly LuaState state;
        internal int reference;

        internal LuaBase(LuaState state, int reference)
        {
            this.state = state;
            this.reference = reference;
        }

        ~LuaBase()
        {
            if (reference > 0)
                state.Unref(reference, true);
        }

        public void Dispose()
        {
            if (reference > 0)
                state.Unref(reference, false);
            reference = 0;
            GC.SuppressFinalize(this);
        }

        internal void Push(KeraLua.Lua l)
        {
            l.RawGetInteger(LuaRegistry.Index, reference);
        }
    }

    public class LuaTable : LuaBase
    {
        internal LuaTable(LuaState state, int reference) : base(state, reference)
        {
        }

        /// <summary>t[field], metamethods included.</summary>
        public object this[string field]
        {
            get { return state.Call(state.getRef, new object[] { this, field })[0]; }
            set { state.Call(state.setRef, new object[] { this, field, value }); }
        }

        public object this[int index]
        {
            get { return state.Call(state.getRef, new object[] { this, index })[0]; }
            set { state.Call(state.setRef, new object[] { this, index, value }); }
        }

        /// <summary>The length of the array part (#t without metamethods).</summary>
        public int Count
        {
            get
            {
                KeraLua.Lua l = state.lua;
                Push(l);
                int n = (int)l.RawLen(-1);
                l.Pop(1);
                return n;
            }
        }

        public object rawget(object key)
        {
            KeraLua.Lua l = state.lua;
            Push(l);
            state.PushVarObject(l, key);
            l.RawGet(-2);
            object value = state.ToVarObject(l, -1);
            l.Pop(2);
            return value;
        }
    }

    public class LuaFunction : LuaBase
    {
        internal LuaFunction(LuaState state, int reference) : base(state, reference)
        {
        }

        /// <summary>Calls the function; a Lua error is thrown as LuaScriptException.</summary>
        public object[] Call(params object[] args)
        {
            return state.Call(reference, args);
        }

        /// <summary>Pushes the error handler and the function; push the arguments next, then PCall.</summary>
        public int BeginPCall()
        {
            KeraLua.Lua l = state.lua;
            l.RawGetInteger(LuaRegistry.Index, state.tracebackRef);
            int oldTop = l.GetTop();
            Push(l);
            return oldTop;
        }

        /// <summary>Calls with the args pushed since BeginPCall; a Lua error is logged and gives false.</summary>
        public bool PCall(int oldTop, int args)
        {
            string error;
            if (state.PCall(oldTop, args, out error))
                return true;
            Debug.LogError(error);
            return false;
        }

        /// <summary>Drops the results and the error handler.</summary>
        public void EndPCall(int oldTop)
        {
            state.lua.SetTop(oldTop - 1);
        }
    }
}
