/*
 * A message box with a caption, a message and Yes, No and Charge buttons. Each button asks the
 * parent panel to close the box with its own result, with Charge reporting Custom1. The vignette
 * collider is enabled in OnOpen and disabled in OnClose.
 */
using UnityEngine;

public class MessageBoxCharge : MessageBoxSubPanel
{
	public UILabel CaptionLabel;
	public UILabel MessageLabel;
	public BoxCollider ColliderVignette;

	public override void OnOpen(object[] args)
	{
		// Expects exactly the message and the caption, in that order; any other count leaves the
		// labels unfilled and skips enabling the collider.
		if (args.Length != 2)
		{
			return;
		}
		string message = (string)args[0];
		if (this.MessageLabel != null)
		{
			this.MessageLabel.text = message;
		}
		string caption = (string)args[1];
		if (this.CaptionLabel != null)
		{
			this.CaptionLabel.text = caption;
		}
		if (this.ColliderVignette != null)
		{
			this.ColliderVignette.enabled = true;
		}
	}

	public override void OnClose(MessageBoxResultTypes result)
	{
		if (this.ColliderVignette != null)
		{
			this.ColliderVignette.enabled = false;
		}
	}

	public void OnClickYes()
	{
		this.Parent.SendMessage("CloseSubPanel", MessageBoxResultTypes.Yes, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClickNo()
	{
		this.Parent.SendMessage("CloseSubPanel", MessageBoxResultTypes.No, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClickCharge()
	{
		this.Parent.SendMessage("CloseSubPanel", MessageBoxResultTypes.Custom1, SendMessageOptions.DontRequireReceiver);
	}
}
