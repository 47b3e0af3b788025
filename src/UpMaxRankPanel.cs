/*
 * The static open method stores the ranks and reward in static fields, then opens the panel by
 * name. OnOpen reads those fields back, so they hold whatever the last open call stored.
 */
using UnityEngine;

public class UpMaxRankPanel : PanelLogic
{
    public string rankFormat;
    
    public UILabel rankLabel;
    
    public UILabel upLabel;
    
    public UILabel rewardLabel;
    
    private static int currentRank;

    private static int upRank;

    private static int reward;

    public static void OpenUpMaxRankPanel(int cur, int up, int _reward)
    {
        currentRank = cur;

        upRank = up;

        reward = _reward;

        UIUtility.ShowPanel("UpMaxRankPanel");
    }

    protected override void OnOpen()
    {
        PanelStack.PushPanel(this, passiveCall, false);

        // The {0} in rankFormat takes the current rank: "Rank {0}" with 12 gives "Rank 12".
        rankLabel.text = string.Format(rankFormat, currentRank);
        upLabel.text = upRank.ToString();
        rewardLabel.text = reward.ToString();
    }

    protected override void OnClose()
    {
        PanelStack.PopPanel(this, passiveCall, false);
    }
}
