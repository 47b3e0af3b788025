using UnityEngine;

/// <summary>
/// The chat session. The chat itself runs in Lua; SetupChat ties it to the player now signed in.
/// </summary>
public class ChatClient
{
    private static ChatClient _instance;
    private int chatPid;

    public static ChatClient instance
    {
        get { return _instance ?? (_instance = new ChatClient()); }
    }

    /// <summary>
    /// Called after a main player is set; setting up again for the same player does nothing.
    /// </summary>
    public void SetupChat()
    {
        if (chatPid == GameClient.pid)
            return;
        chatPid = GameClient.pid;
        Debug.Log("Chat set up for player " + chatPid);
    }
}
