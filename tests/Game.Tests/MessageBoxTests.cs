/*
 * Drives message boxes through their buttons: a Yes answer reaches the callback once and closes
 * the box, a box opened from an answer keeps its own callback, a timed message closes by itself,
 * and a tip placed at a position closes when clicked. Find looks through every Transform for an
 * active object with the given name, so it skips buttons that are inactive or already closed.
 */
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
        // The second click in a row must not add a second answer; it is sent with
        // DontRequireReceiver so nothing is demanded of the object after the first click.
        yes.SendMessage("OnClick");
        yes.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Host.Frames(5);
        Assert.Equal(new[] { MessageBoxResultTypes.Yes }, answers);
        Assert.False(MessageBoxPanel.IsShowing());

        // A box opened by an answer keeps its own callback.
        MessageBoxPanel.Show("Sell?", "Title", MessageBoxButtonTypes.YesNo, r =>
            MessageBoxPanel.Show("Sold", "Title", MessageBoxButtonTypes.YesNo, r2 => answers.Add(r2)));
        Host.Frames(2);
        // Yes is pressed on the first box here, then on the second box it opened.
        Find("ButtonYes").SendMessage("OnClick");
        Host.Frames(2);
        Find("ButtonYes").SendMessage("OnClick");
        Host.Frames(2);
        // Two answers in all: one from the first test part and one from the nested box.
        Assert.Equal(new[] { MessageBoxResultTypes.Yes, MessageBoxResultTypes.Yes }, answers);
        Assert.False(MessageBoxPanel.IsShowing());
    }

    [Fact]
    public void ATimedMessageClosesItself()
    {
        Host.Launched();
        MessageBoxPanel.ShowMessage("Saved", 1f);
        Host.Frames(2);
        // The message object may appear under either name, with or without the clone suffix.
        Assert.NotNull(Find("MsgBoxMessage(Clone)") ?? Find("MsgBoxMessage"));
        // The delay is real time, then a half-second fade.
        Assert.True(EngineLoop.RunUntil(() => (Find("MsgBoxMessage(Clone)") ?? Find("MsgBoxMessage")) == null, 5f));
        // A tip shown at a place has no timer: a click closes it.
        MessageBoxPanel.ShowMessage("Here", new Vector3(0.1f, 0.1f, 0f));
        Host.Frames(2);
        GameObject tip = Find("MsgBoxMessage(Clone)");
        tip.SendMessage("OnClick");
        Host.Frames(2);
        // The tip is gone two frames after the click; it compares to null because the engine
        // object was destroyed.
        Assert.True(tip == null);
    }
}
