/*
 * A plain message box that closes either after a timeout, fading out over half a second, or on a
 * click anywhere on screen. OnOpen reads its settings from the argument array, and Update counts
 * down in real time. Close either destroys a tip outright or asks the parent panel to close it as
 * the active box.
 */
using UnityEngine;
using System;

public class MessageBoxMessage : MessageBoxSubPanel
{

	public UISprite MessageBackground;
	public UILabel MessageLabel;
	public int MarginWidth;
	public int MarginHeight;
    private bool clickClose;
	private float delaySeconds;
	private float lastRealtime;

	private bool isTips;

	public override void OnOpen(object[] args)
	{
		// Arguments are message, delay in seconds and close-on-click, followed by an optional tips
		// flag and an optional world position.
		if (args.Length < 3)
		{
			return;
		}
		if(args.Length > 4){
			this.gameObject.transform.position = (Vector3)args[4];
		}
		// Clears any running coroutine and rewinds a leftover fade to its start before the new
		// content is shown.
		base.StopAllCoroutines();
		TweenAlpha tweenAlpha = base.GetComponent<TweenAlpha>();
		if (tweenAlpha != null)
		{
			tweenAlpha.ResetToBeginning();
			tweenAlpha.enabled = false;
		}
		string message = (string)args[0];
		if (this.MessageLabel != null && !string.IsNullOrEmpty(message))
		{

			this.MessageLabel.text = message;
			if (this.MessageBackground != null)
			{
				// The background fits the label plus margins; a 200 by 40 label with margins of 20
				// and 10 gives 220 by 50.
				this.MessageBackground.width = this.MessageLabel.width + this.MarginWidth;
				this.MessageBackground.height = this.MessageLabel.height + this.MarginHeight;
			}
		}
		this.delaySeconds = (float)args[1];
        // A positive delay makes the box timed and sets clickClose to false. Zero or less leaves
        // it untimed, with a screen-sized collider so OnClick can fire from anywhere.
        if (this.delaySeconds > 0f)
        {
            this.clickClose = false;
            this.lastRealtime = Time.realtimeSinceStartup;
        }
        else
        {
            this.clickClose = (bool)args[2];
            BoxCollider boxCollider = base.transform.GetComponent<BoxCollider>();
            if (boxCollider != null)
            {
                boxCollider.enabled = true;
                boxCollider.size = new Vector3(UnityEngine.Screen.width, UnityEngine.Screen.height, 1f);
            }
        }
		if (args.Length > 3) {
			this.isTips = (bool)args[3];
		}
	}

	public override void OnClose(MessageBoxResultTypes result)
	{
		BoxCollider boxCollider = base.transform.GetComponent<BoxCollider>();
		if (boxCollider != null)
		{
			boxCollider.enabled = false;
		}

	}

    private void Update()
    {
        if (delaySeconds > 0f)
        {
            float now = Time.realtimeSinceStartup;
            // Uses real time, so the countdown ignores the time scale. Once the value drops to
            // zero or below, this branch stops running, so the fade and its Close callback are set
            // up only once.
            delaySeconds -= (now - lastRealtime);
            this.lastRealtime = now;
            if (this.delaySeconds <= 0f)
            {
                TweenAlpha tweenAlpha = TweenAlpha.Begin(base.gameObject, 0.5f, 0f);
                tweenAlpha.onFinished.Add(new EventDelegate(this, "Close"));
            }
        }
    }

	private void OnClick()
	{
		if (this.clickClose)
		{
			this.Close();
		}
	}

	private void Close()
	{
		// Tips are not the parent's active box, so they remove themselves instead of going through
		// CloseSubPanel.
		if (isTips) {
			UnityEngine.Object.Destroy(this.gameObject);
		}
		else
			this.Parent.SendMessage("CloseSubPanel", MessageBoxResultTypes.None, SendMessageOptions.DontRequireReceiver);
	}
}
