/*
 * Turns localization keys into display text from LocalizationTemplate entries. GetValue returns
 * the zh_CN text with backslashes turned into line breaks, or the key itself when no entry exists.
 * Most helpers build a key from a prefix plus a number or enum name and pass it to GetValue.
 * Others format durations, rewrite digit strings with localized digit and unit characters, and
 * name quality tiers.
 */
using System;

public class GameLocalization
{
	/// <summary>
	/// Null keys give an empty string and unknown keys come back unchanged, so a missing entry
	/// shows its key on screen.
	/// </summary>
	public static string GetValue(string key)
	{
        if (key == null)
            return string.Empty;

        if (TemplateDict<string, LocalizationTemplate>.HasTemplate(key))
            return TemplateDict<string, LocalizationTemplate>.GetTemplate(key).zh_CN.Replace("\\", "\n");

        return key;
    }

	/// <summary>
	/// The localized text becomes the format string, so an entry with "{0}" and "{1}" gets the
	/// parameters inserted; a key without a template is itself used as the format.
	/// </summary>
	public static string GetValue(string key, params string[] parameters)
	{
        return string.Format(GetValue(key), parameters);
	}

    public static string GetMonth(int month)
    {
        string key = "ui_month_" + month;
        return GetValue(key);
    }

    /// <summary>
    /// For example, num 3 reads the key "ui_chineseNum3".
    /// </summary>
    public static string GetChineseNum(byte num)
    {
        return GetValue("ui_chineseNum" + num);
    }

    /// <summary>
    /// level sets the smallest unit shown: 1 days, 2 hours, 3 minutes, 4 seconds. Zero components
    /// are skipped, so 1 day and 5 minutes at level 4 gives the days part then the minutes part
    /// with no hours.
    /// </summary>
    public static string GetLocalizedTimeSpan(TimeSpan timeSpan, int level = 4)
    {
        string timeString = string.Empty;
        bool out24Hour = false;

        if (timeSpan.Days > 0 && level >= 1)
        {
            timeString = timeString + timeSpan.Days.ToString() + GetValue("ui_days");
            out24Hour = true;
        }
        if (timeSpan.Hours > 0 && level >= 2)
        {
            timeString = timeString + timeSpan.Hours.ToString() + GetValue("ui_hours");
            out24Hour = true;
        }
        if (timeSpan.Minutes > 0 && level >= 3)
        {
            timeString = timeString + timeSpan.Minutes.ToString() + GetValue("ui_minutes");
            out24Hour = true;
        }
        // Seconds also appear when nothing larger was written, so the result is never empty: 3
        // hours at level 1 writes nothing above and yields "0" plus the seconds text.
        if ((timeSpan.Seconds > 0 && level >= 4 || !out24Hour))
        {
            timeString = timeString + timeSpan.Seconds.ToString() + GetValue("ui_seconds");
        }

        return timeString;
    }

    public static string ConvertToChinese(string num)
    {
        // The entry needs at least ten characters, the glyphs for 0 to 9 in order; ui_numUnit
        // needs at least eight unit characters.
        string numStr = GetValue("ui_numString");
        string[] nums = new string[] { numStr[0].ToString(), numStr[1].ToString(), numStr[2].ToString(), numStr[3].ToString(),
            numStr[4].ToString(), numStr[5].ToString(), numStr[6].ToString(), numStr[7].ToString(),
             numStr[8].ToString(), numStr[9].ToString() };
        string numUnit = GetValue("ui_numUnit");
        string[] units = new string[] { numUnit[0].ToString(), numUnit[1].ToString(), numUnit[2].ToString(), numUnit[3].ToString(),
            numUnit[4].ToString(), numUnit[5].ToString(), numUnit[6].ToString(), numUnit[7].ToString()};

        // Each ASCII digit is swapped for its glyph, which keeps the length unchanged for an
        // all-digit input.
        for (int i = 0; i < nums.Length; i++)
        {
            num = num.Replace(i.ToString(), nums[i].ToString());
        }

        int nlen = num.Length;
        // Insertion points are walked right to left so inserting at i does not move the positions
        // still to be visited. (nlen - i + 7) % 8 is (digits right of i minus 1) mod 8: index 0
        // after the last digit, 3 four digits from the right, 7 at eight, then it repeats. A unit
        // is skipped after a zero glyph, except indices 3 and 7. For "105", i=2 follows a zero
        // with index 0, so nothing is added; at i=1 units[1] goes between 1 and 0.
        for (int i = nlen - 1; i > 0; i--)
        {
            if ((num[i - 1].ToString() != nums[0]) || ((nlen - i + 7) % 8 == 3 || (nlen - i + 7) % 8 == 7))
            {
                num = num.Insert(i, units[(nlen - i + 7) % 8].ToString());
            }
        }

        return num;
    }

    /// <summary>
    /// Positive numbers of six or more characters drop their last four digits and take the unit at
    /// index 3 of ui_numUnit, so "123456" becomes "12" plus that unit. Shorter, zero, negative or
    /// unparsable input comes back unchanged.
    /// </summary>
    public static string ConvertToShortNum(string num)
    {
        string numUnit = GetValue("ui_numUnit");
        string wan = numUnit[3].ToString();
        long iNum = 0;
        long.TryParse(num, out iNum);
        if (iNum > 0)
        {
            int nLen = num.Length;
            if (nLen >= 6)
            {
                num = num.Substring(0, nLen - 4);
                return num + wan;
            }
        }

        return num;
    }

    public static string GetErrorString(string errorCode)
    {
        return GetValue("error_" + errorCode);
    }

    public static string GetErrorString(int errorCode)
    {
        return GetValue("error_" + errorCode.ToString());
    }

    public static string GetMountName(int rank)
    {
        string key = "ui_mount_name_" + rank;
        return GetValue(key);
    }

    public static string GetWingName(int rank)
    {
        string key = "ui_wing_name_" + rank;
        return GetValue(key);
    }

    public static string GetMoneyTypeName(PointTypes type)
    {
        string key = "ui_" + type.ToString();        
        return GetValue(key);
    }

    public static string GetRichValue(string content)
    {
        return GetValue(content);
    }

    /// <summary>
    /// Quality levels 0 to 4 pick white, green, blue, violet or golden, and a nonzero sub level
    /// adds "+n": level 2 with sub level 1 gives the blue name plus "+1". Any other level gives an
    /// empty string.
    /// </summary>
    public static string GetQualityColorUIName(int quality)
    {
        int subLevel = WarriorQualityTemplateData.GetQualitySubLevel(quality);
        switch (WarriorQualityTemplateData.GetQualityLevel(quality))
        {
            case 0:
                if (subLevel == 0)
                {
                    return GetValue("ui_color_white");
                }
                else
                {
                    return string.Format("{0}+{1}", GetValue("ui_color_white"), subLevel);
                }
            case 1:
                if (subLevel == 0)
                {
                    return GetValue("ui_color_green");
                }
                else
                {
                    return string.Format("{0}+{1}", GetValue("ui_color_green"), subLevel);
                }
            case 2:
                if (subLevel == 0)
                {
                    return GetValue("ui_color_blue");
                }
                else
                {
                    return string.Format("{0}+{1}", GetValue("ui_color_blue"), subLevel);
                }
            case 3:
                if (subLevel == 0)
                {
                    return GetValue("ui_color_violet");
                }
                else
                {
                    return string.Format("{0}+{1}", GetValue("ui_color_violet"), subLevel);
                }
            case 4:
                if (subLevel == 0)
                {
                    return GetValue("ui_color_golden");
                }
                else
                {
                    return string.Format("{0}+{1}", GetValue("ui_color_golden"), subLevel);
                }
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Spell names come from Lua data instead of the template table.
    /// </summary>
    public static string GetSpellValue(string key)
    {
        return TemplateLuaData.GetSpellLocalizationNameFromLua(key);
    }
}
