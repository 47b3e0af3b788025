/*
 * The general message box. OnOpen fills the caption and message and shows only the button groups
 * whose type matches the requested button set. Every click handler reports its result by sending
 * CloseSubPanel to the parent panel, which destroys this box and passes the result on to the
 * caller's handle. The vignette collider is enabled while the box is open and disabled on close.
 */
using UnityEngine;
using System;

public class MessageBoxCommon : MessageBoxSubPanel
{
	/// <summary>
	/// Serializable so the type-to-group pairs can be set up on the component in the editor.
	/// </summary>
	[Serializable]
	public class ButtonGroupEntry
	{
		public MessageBoxButtonTypes type;
		public GameObject group;
	}

	public UILabel CaptionLabel;
	public UILabel MessageLabel;
	public MessageBoxCommon.ButtonGroupEntry[] ButtonGroup;
	public BoxCollider ColliderVignette;

	public override void OnOpen(object[] args)
	{
		// Arguments are message, caption and button type, in that order; any other count leaves
		// the box unfilled.
		if (args.Length != 3)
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

		// MessageBoxPanel.Show passes this argument as a boxed MessageBoxButtonTypes, which is
		// unboxed through int here.
		MessageBoxButtonTypes buttonType = (MessageBoxButtonTypes)((int)args[2]);
		MessageBoxCommon.ButtonGroupEntry[] buttonGroup = this.ButtonGroup;
		// Each group is turned on only when its type equals the requested one. With no matching
		// entry no buttons show, and entries sharing a type all show.
		for (int j = 0; j < buttonGroup.Length; j++)
		{
			MessageBoxCommon.ButtonGroupEntry buttonGroupEntry = buttonGroup[j];
			buttonGroupEntry.group.SetActive(buttonGroupEntry.type == buttonType);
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

	/// <summary>
	/// SendMessage reaches the parent's private CloseSubPanel by name, and DontRequireReceiver
	/// keeps a missing receiver from raising an error.
	/// </summary>
	public void OnClickOK()
	{
		this.Parent.SendMessage("CloseSubPanel", MessageBoxResultTypes.OK, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClickCancel()
	{
		this.Parent.SendMessage("CloseSubPanel", MessageBoxResultTypes.Cancel, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClickAbort()
	{
		this.Parent.SendMessage("CloseSubPanel", MessageBoxResultTypes.Abort, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClickRetry()
	{
		this.Parent.SendMessage("CloseSubPanel", MessageBoxResultTypes.Retry, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClickIgnore()
	{
		this.Parent.SendMessage("CloseSubPanel", MessageBoxResultTypes.Ignore, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClickYes()
	{
		this.Parent.SendMessage("CloseSubPanel", MessageBoxResultTypes.Yes, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClickNo()
	{
		this.Parent.SendMessage("CloseSubPanel", MessageBoxResultTypes.No, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClickPay()
	{
		this.Parent.SendMessage("CloseSubPanel", MessageBoxResultTypes.Pay, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClickJoin()
	{
		this.Parent.SendMessage("CloseSubPanel", MessageBoxResultTypes.Join, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClickOpen()
	{
		this.Parent.SendMessage("CloseSubPanel", MessageBoxResultTypes.Open, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClickGoClub()
	{
		this.Parent.SendMessage("CloseSubPanel", MessageBoxResultTypes.GoClub, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnClickGoBag()
	{
		this.Parent.SendMessage("CloseSubPanel", MessageBoxResultTypes.GoBag, SendMessageOptions.DontRequireReceiver);
	}
}
