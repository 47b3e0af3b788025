using LitJson;

/// <summary>
/// 关卡数据
/// </summary>
public class StageData
{
    /// <summary>
    /// 关卡入口
    /// </summary>
    public int entry;

    /// <summary>
    /// 得分
    /// </summary>
    public int score;

    /// <summary>
    /// 花费的时间
    /// </summary>
    public int useTime;

    /// <summary>
    /// 已经通关
    /// </summary>
    public bool isPassed;

    /// <summary>
    /// 通关次数
    /// </summary>
    public int passCount;

    /// <summary>
    /// 挑战次数
    /// </summary>
    public IncrField challengeCount =new IncrField();

    /// <summary>
    /// 刷新次数
    /// </summary>
    public IncrField resetCount=new IncrField();

    /// <summary>
    /// 清除挑战次数花费
    /// </summary>
    public int clearChallengeCountCost
    {
        get
        {
            var clearCountCostBase = ConstantTemplateData.GetValue("CLEAR_STAGE_CHALLENGE_COUNT_COST_BASE");
            var clearCountCostStepAddition = ConstantTemplateData.GetValue("CLEAR_STAGE_CHALLENGE_COUNT_COST");
            // Example: base 20, step 10, reset twice gives 20 + 10*2 = 40.
            return (int)(clearCountCostBase + clearCountCostStepAddition * resetCount.value);
        }
    }

    /// <summary>
    /// 模板数据
    /// </summary>
    public StageTemplate template
    {
        get { return TemplateDict<int,StageTemplate>.GetTemplate(entry); }
    }
}
