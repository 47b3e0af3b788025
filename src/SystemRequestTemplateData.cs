/*
 * Defines a record linking a level to a system, keyed by level. A data class runs two queries over
 * GetAll: whether a system unlocks at a level, and which record is the next one still locked.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class SystemRequestTemplate : ITemplate<int>
{
    public int level;
    public int system;
    [AssetManager.AssetPathAttr]
    public string icon;
    public string name;
    public string desc;
    public void Init()
    {

    }
    public int GetKey()
    {
        return level;
    }
}

public class SystemRequestTemplateData : TemplateDict<int, SystemRequestTemplate>
{
    /// <summary>
    /// Only the first record found for the given system decides the result: true if its level is at
    /// most currentLV. A system with no record gives false.
    /// </summary>
    static public bool CanActiveSystem(SystemType type, int currentLV)
    {
        SystemRequestTemplate[] templates = TemplateDict<int, SystemRequestTemplate>.GetAll();
        foreach (SystemRequestTemplate template in templates)
        {
            if (template.system != (int)type)
                continue;
            if (template.level <= currentLV)
                return true;
            else
                return false;
        }
        return false;
    }

    /// <summary>
    /// Returns the record with the lowest level above currentLV, or null if none is higher. For
    /// example, levels 5, 10 and 20 with currentLV 7 give the level 10 record.
    /// </summary>
    static public SystemRequestTemplate GetUnactiveTemplateByLevel(int currentLV)
    {
        SystemRequestTemplate ret = null;
        SystemRequestTemplate[] templates = TemplateDict<int, SystemRequestTemplate>.GetAll();
        foreach (SystemRequestTemplate template in templates)
        {
            if (template.level <= currentLV)
                continue;
            if (ret == null)
            {
                ret = template;
            }
            else if (ret.level > template.level)
            {
                ret = template;
            }
        }
        return ret;
    }
}
