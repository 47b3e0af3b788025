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

    /// <summary>A chat line: its sender and text.</summary>
    public class Message
    {
        public long pid;
        public string name;
        public string text;
    }

    /// <summary>The lines of each channel ("world", "gve", "guild", "whisper"), oldest first.</summary>
    public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Message>> channels = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Message>>();
    /// <summary>Whisper lines not read yet, by sender.</summary>
    public System.Collections.Generic.Dictionary<long, int> unreadWhispers = new System.Collections.Generic.Dictionary<long, int>();
    public long whisperTarget;
    public string whisperTargetName;

    public System.Collections.Generic.List<Message> GetChannel(string channel)
    {
        System.Collections.Generic.List<Message> lines;
        if (!channels.TryGetValue(channel, out lines))
        {
            lines = new System.Collections.Generic.List<Message>();
            channels[channel] = lines;
        }
        return lines;
    }

    /// <summary>A line that came in; a whisper from someone other than the open target stays unread.</summary>
    public void Receive(string channel, long pid, string name, string text)
    {
        GetChannel(channel).Add(new Message { pid = pid, name = name, text = text });
        if (channel == "whisper" && pid != whisperTarget && pid != chatPid)
        {
            int unread;
            unreadWhispers.TryGetValue(pid, out unread);
            unreadWhispers[pid] = unread + 1;
        }
    }

    /// <summary>The player's own line in the channel.</summary>
    public void Send(string channel, string text)
    {
        string name = Player.mainPlayer != null ? Player.mainPlayer.nickname : string.Empty;
        Receive(channel, chatPid, name, text);
    }
}
