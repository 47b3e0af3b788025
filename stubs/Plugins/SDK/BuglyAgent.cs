// Stand-in for the Bugly crash-report SDK (BuglyAgent): it records what it is given and reports nothing.
using System.Collections.Generic;
using UnityEngine;

public static class BuglyAgent
{
    public static bool debugMode { get; private set; }
    public static string channel { get; private set; }
    public static string version { get; private set; }
    public static string user { get; private set; }
    public static long delay { get; private set; }
    public static bool exceptionHandlerEnabled { get; private set; }
    public static string userId { get; private set; }
    /// <summary>The errors and exceptions logged once the handler is on.</summary>
    public static readonly List<string> reports = new List<string>();

    public static void ConfigDebugMode(bool enable) => debugMode = enable;

    public static void ConfigDefault(string channel, string version, string user, long delay)
    {
        BuglyAgent.channel = channel;
        BuglyAgent.version = version;
        BuglyAgent.user = user;
        BuglyAgent.delay = delay;
    }

    public static void EnableExceptionHandler()
    {
        if (exceptionHandlerEnabled)
            return;
        exceptionHandlerEnabled = true;
        // In this stub, errors, exceptions and failed asserts are only added to reports and
        // nothing leaves the process, unlike the Bugly agent, which uploads them to its
        // crash-report service.
        Application.RegisterLogCallback((condition, stackTrace, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
                reports.Add(type + ": " + condition);
        });
    }

    public static void SetUserId(string userId) => BuglyAgent.userId = userId;
}
