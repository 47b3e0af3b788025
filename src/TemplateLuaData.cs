using LuaInterface;

/// <summary>
/// Template data kept in Lua (lua/template.lua). Each getter calls the Lua function of the same name.
/// </summary>
public static class TemplateLuaData
{
    private static object Get(string funcName, object key)
    {
        object[] results = LuaSystem.Instance().CacheCall(funcName, key);
        return results != null && results.Length > 0 ? results[0] : null;
    }

    /// <summary>The named constant; 0 when Lua has none.</summary>
    public static float GetConstFromLua(string name)
    {
        object value = Get("GetConstFromLua", name);
        return value is double ? (float)(double)value : 0f;
    }

    public static string GetMessageFromLua(string key)
    {
        return Get("GetMessageFromLua", key) as string;
    }

    /// <summary>The UI texture row {assetPath, ...}, or null.</summary>
    public static LuaTable GetUITextureTemplateData(string name)
    {
        return Get("GetUITextureTemplateData", name) as LuaTable;
    }

    /// <summary>The stage row {title, stageType, timeLimit, sceneEntryList, ...}, or null.</summary>
    public static LuaTable GetStageTemplateData(int entry)
    {
        return Get("GetStageTemplateData", entry) as LuaTable;
    }

    /// <summary>The title row {iconPath, ...} of a title level, or null.</summary>
    public static object GetTitleFromLua(int level)
    {
        return Get("GetTitleFromLua", level);
    }

    /// <summary>The world-map chapter row {starTotal, lvlimit, ...}, or null.</summary>
    public static object GetCampaignTemplateData(int chapter)
    {
        return Get("GetCampaignTemplateData", chapter);
    }

    public static string GetSpellLocalizationNameFromLua(string key)
    {
        return Get("GetSpellLocalizationNameFromLua", key) as string;
    }
}
