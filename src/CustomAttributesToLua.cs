using System;

/// <summary>
/// 不导出到Lua
/// </summary>
public class NoToLuaAttribute : Attribute
{
}

/// <summary>
/// 指定成员放到Lua中的 有GC的实现
/// </summary>
public class OnlyGCAttribute : Attribute
{
}

/// <summary>
/// 指定成员放到Lua中的 使用自定义的代码
/// </summary>
public class UseDefinedAttribute : Attribute
{
}
