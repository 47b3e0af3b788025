/*
 * Tracks a player's title level, its template and daily flags kept as bits in dayState.
 * UpdateTitle copies the main player's title level from HeroData and looks up the matching
 * template. The template supplies the damage and armor bonus and the next rank. PVP results add
 * experience and then report whether the title level rose.
 */
using LitJson;

/// <summary>
/// 头衔信息
/// </summary>
public class TitleInfo
{
    /// <summary>
    /// 官衔阶
    /// </summary>
    public int exp;

    /// <summary>
    /// 官衔
    /// </summary>
    public int level;

    /// <summary>
    /// 官衔模板
    /// </summary>
    public TitleTemplate titleTemplate;
    public IncrField dayState = new IncrField();
    private const int ReduceExp_Bit = 1; // 已经进行了自动衰减
    private const int GiveReward_Bit = 2; // 已经发送了奖励

    /// <summary>
    /// 更新官衔
    /// </summary>
    public void UpdateTitle(Player player)
    {
        if (player == Player.mainPlayer && player.HeroData != null)
        {
            // The raw value is unboxed as a double before the cast to int, so a stored 3.0 becomes
            // level 3.
            level = (int)(double)player.HeroData.rawget("title");
        }
        titleTemplate = TitleTemplateData.GetTitleByLevel(level);
       
    }
    public bool Reduced()
    {
        // Each flag is one bit. For example, dayState 3 reports both reduced and rewarded, and 2
        // reports only rewarded.
        return (dayState.value & ReduceExp_Bit )>0;
    }

    public bool Rewarded()
    {
        return (dayState.value & GiveReward_Bit) > 0;
    }

    public void SetReward()
    {
        dayState.value |= GiveReward_Bit;
    }
  
    /// <summary>
    /// 获取官衔的下一阶模板信息
    /// </summary>
    /// <returns></returns>
    public TitleTemplate GetNextTemplate()
    {
        if (titleTemplate == null)
        {
            return null;
        }

        return TitleTemplateData.GetTitleByLevel(titleTemplate.level + 1);
    }


    /// <summary>
    /// 获取官衔相关的属性
    /// </summary>
    /// <returns></returns>
    public Property GetProperty()
    {
        Property property = new Property();
        // titleTemplate must already be set, for example through UpdateTitle. Only damage and
        // armor are filled in.
        property.damage = titleTemplate.damage ;//官衔对主角攻击力有影响
        property.armor = titleTemplate.armor;//官衔对护甲有影响
        return property;
    }

    
    /// <summary>
    /// 增加官衔经验 by PVP
    /// </summary>
    public bool IncrExpByPVP2(bool isWin, Player player)
    {
        int incr = isWin ? (int)ConstantTemplateData.GetValue("PVP2_WIN_TITLE_EXP") : (int)ConstantTemplateData.GetValue("PVP2_LOSE_TITLE_EXP");
        int oldLevel = level;
        // The level comes from HeroData, not from exp, so this returns true only if the main
        // player's stored title level went up. For other players it is always false.
        exp += incr;
        UpdateTitle(player);

        return oldLevel < level;
    }
}
