using UnityEngine;

/// <summary>
/// A widget that tells Lua of touches on it: OnPress calls the Lua function luaFunction with the
/// pressed state.
/// </summary>
public class LitUITouchLuaEvent : MonoBehaviour
{
    public string luaFunction;
    public bool isPressed { get; private set; }

    void OnPress(bool pressed)
    {
        isPressed = pressed;
        if (!string.IsNullOrEmpty(luaFunction))
        {
            LuaSystem.Instance().CacheCall(luaFunction, pressed);
        }
    }
}
