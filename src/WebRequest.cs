using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's HTTP requests: a JSON POST to the current server's url + "/" + path, with the
/// player's "pid" and "token" and the given key/value pairs. The answer is JSON with "code"
/// (0 = ok); the callback gets the code and the answer's "data" as JSON text, or the whole answer
/// when it has no "data". A request that gets no JSON answer calls back with ErrorCode and the
/// error text.
/// </summary>
public static class WebRequest
{
    public const int ErrorCode = -1;

    /// <summary>
    /// Post shows the WaitPanel here while any of its requests is out.
    /// </summary>
    private const int WaitScreen = 2;
    private const string WaitPanelName = "WaitPanel";

    /// <summary>
    /// Clear moves it on, so the answers of earlier requests are dropped.
    /// </summary>
    private static int generation;
    private static int waiting;

    /// <summary>
    /// args are key/value pairs: Post("player/query", cb, "pid", 10001).
    /// </summary>
    public static void Post(string path, Action<int, string> onResponse, params object[] args)
    {
        Send(path, onResponse, args, true);
    }

    /// <summary>
    /// As Post, without the wait panel.
    /// </summary>
    public static void PostTrivial(string path, Action<int, string> onResponse, params object[] args)
    {
        Send(path, onResponse, args, false);
    }

    /// <summary>
    /// Forgets the requests still out: their callbacks never run and the wait panel closes.
    /// </summary>
    public static void Clear()
    {
        generation++;
        if (waiting > 0)
        {
            waiting = 0;
            HideWait();
        }
    }

    private static void Send(string path, Action<int, string> onResponse, object[] args, bool showWait)
    {
        string url = GetUrl(path);
        GameProcedure host = GameProcedure.Instance();
        if (url == null || host == null)
        {
            string error = url == null ? "no game server chosen" : "no GameProcedure to run the request";
            Debug.LogError("WebRequest " + path + ": " + error);
            if (onResponse != null)
                onResponse(ErrorCode, error);
            return;
        }
        host.StartCoroutine(Sending(path, url, BuildBody(path, args), onResponse, showWait));
    }

    private static string GetUrl(string path)
    {
        GameConfig config = GameConfig.Instance;
        if (config == null || config.currentServer == null || string.IsNullOrEmpty(config.currentServer.url))
            return null;
        return config.currentServer.url.TrimEnd('/') + "/" + path.TrimStart('/');
    }

    private static string BuildBody(string path, object[] args)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body["pid"] = GameClient.pid;
        body["token"] = GameClient.token;
        if (args != null)
        {
            if (args.Length % 2 != 0)
                Debug.LogWarning("WebRequest " + path + ": the last argument has no value and is not sent");
            for (int i = 0; i + 1 < args.Length; i += 2)
                body[Convert.ToString(args[i])] = args[i + 1];
        }
        return JsonMapper.ToJson(body);
    }

    private static IEnumerator Sending(string path, string url, string body, Action<int, string> onResponse, bool showWait)
    {
        int sentIn = generation;
        if (showWait)
        {
            if (waiting++ == 0)
                ShowWait();
        }

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Content-Type"] = "application/json";
        WWW www = new WWW(url, Encoding.UTF8.GetBytes(body), headers);
        while (!www.isDone)
            yield return null;

        if (sentIn != generation)
            yield break;
        if (showWait && --waiting == 0)
            HideWait();

        int code;
        string result;
        ReadAnswer(path, www, out code, out result);
        if (onResponse != null)
            onResponse(code, result);
    }

    private static void ReadAnswer(string path, WWW www, out int code, out string result)
    {
        code = ErrorCode;
        result = www.error;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning("WebRequest " + path + " failed: " + www.error);
            return;
        }

        JsonData answer = JsonHelper.ToObject(www.text);
        if (answer == null || !answer.IsObject || !answer.ContainsKey("code") || !answer["code"].IsInt)
        {
            result = "not a game answer: " + www.text;
            Debug.LogWarning("WebRequest " + path + ": " + result);
            return;
        }

        code = (int)answer["code"];
        if (!answer.ContainsKey("data"))
            result = www.text;
        else
            result = answer["data"] == null ? "null" : answer["data"].ToJson();
    }

    private static void ShowWait()
    {
        if (UIUtility.IsInitFinished())
            UIUtility.ShowPanel(WaitScreen, WaitPanelName);
    }

    private static void HideWait()
    {
        if (UIUtility.IsInitFinished())
            UIUtility.HidePanel(WaitScreen, WaitPanelName);
    }
}
