using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MessageBoxTests
{
    static GameObject Find(string name) => Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    [Fact]
    public void AButtonAnswersTheCallbackOnce()
    {
        Host.Launched();
        var answers = new List<MessageBoxResultTypes>();
        MessageBoxPanel.Show("Quit?", "Title", MessageBoxButtonTypes.YesNo, r => answers.Add(r));
        Host.Frames(2);
        Assert.True(MessageBoxPanel.IsShowing());
        GameObject yes = Find("ButtonYes");
        yes.SendMessage("OnClick");
        yes.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Host.Frames(5);
        Assert.Equal(new[] { MessageBoxResultTypes.Yes }, answers);
        Assert.False(MessageBoxPanel.IsShowing());
    }

    [Fact]
    public void ATimedMessageClosesItself()
    {
        Host.Launched();
        MessageBoxPanel.ShowMessage("Saved", 1f);
        Host.Frames(2);
        Assert.NotNull(Find("MsgBoxMessage(Clone)") ?? Find("MsgBoxMessage"));
        // The delay is real time, then a half-second fade.
        Assert.True(EngineLoop.RunUntil(() => (Find("MsgBoxMessage(Clone)") ?? Find("MsgBoxMessage")) == null, 5f));
    }
}
