// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount, TDGAMission): it records
// what it is given and sends nothing.
using System.Collections.Generic;

public static class TalkingDataGA
{
    public static string appId { get; private set; }
    public static string channelId { get; private set; }

    public static void OnStart(string appId, string channelId)
    {
        TalkingDataGA.appId = appId;
        TalkingDataGA.channelId = channelId;
    }
}

public class TDGAAccount
{
    public static string account { get; private set; }

    public static TDGAAccount SetAccount(string accountId)
    {
        account = accountId;
        return new TDGAAccount();
    }
}

public static class TDGAMission
{
    /// <summary>Each mission event as "begin:name" or "completed:name", in order.</summary>
    public static readonly List<string> events = new List<string>();

    public static void OnBegin(string missionId) => events.Add("begin:" + missionId);
    public static void OnCompleted(string missionId) => events.Add("completed:" + missionId);
}
