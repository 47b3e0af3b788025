/*
 * Hosts the game's message boxes. The static Show, ShowCustom and ShowMessage calls go through one
 * instance registered in Awake, and do nothing while none exists. Each call packs a panel name, an
 * optional result handle and an argument array, and the instance clones the matching template from
 * panels. A modal box becomes the single active sub panel, replacing any earlier one, and closing
 * it passes the result to its handle. Tips made by ShowSubTipsPanel are not tracked and close
 * themselves.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MessageBoxPanel : PanelLogic
{

	/// <summary>
	/// Handle of the active modal box; tips never set it.
	/// </summary>
	private MessageBoxPanel.MessageBoxHandle ResultHandle;
	private MessageBoxSubPanel activeSubPanel;
	private static MessageBoxPanel Instance;
	/// <summary>
	/// Templates matched by game object name; each box shown is a fresh clone of one of them.
	/// </summary>
	public List<MessageBoxSubPanel> panels = new List<MessageBoxSubPanel>();

	public delegate void MessageBoxHandle(MessageBoxResultTypes result);
	
	private class MessageBoxObject
	{
		public string PanelName;
		public MessageBoxPanel.MessageBoxHandle Handle;
		public object[] Args;

		public MessageBoxObject(string panelName, MessageBoxPanel.MessageBoxHandle handle, params object[] args)
		{
			this.PanelName = panelName;
			this.Handle = handle;
			this.Args = args;
		}
	}

	/// <summary>
	/// Only the modal box counts, so IsShowing is false while only tips are on screen.
	/// </summary>
	private bool IsActive
	{
		get
		{
			return this.activeSubPanel != null;
		}
	}

	private void Awake()
	{
		MessageBoxPanel.Instance = this;
	}

	private void OnDestroy()
	{
		MessageBoxPanel.Instance = null;
	}

	protected override void OnOpen()
	{
	}

	protected override void OnClose()
	{
		// Closing the whole panel also closes the active box, which fires its handle with None.
		this.CloseSubPanel(MessageBoxResultTypes.None);
	}

	private MessageBoxSubPanel CreateSubPanel(string name)
	{
		// Clones the first template whose object name matches and sets its depth for this panel's
		// layer. It parents the clone under this panel, resets it with ClearPRS and copies this
		// object's layer. Returns null when no name matches.
		using (List<MessageBoxSubPanel>.Enumerator enumerator = this.panels.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				MessageBoxSubPanel current = enumerator.Current;
				if (current.gameObject.name == name)
				{
					GameObject clone = UnityEngine.Object.Instantiate(current.gameObject) as GameObject;
					UIPanel uiPanel = clone.GetComponent<UIPanel>();
					if (uiPanel != null)
					{
						uiPanel.depth = currentScreen.CalcPanelDepth(this.panelLayer);
					}
					clone.transform.parent = base.transform;
					clone.transform.ClearPRS();
					clone.SetLayerRecursively(base.gameObject.layer, false);
					return clone.GetComponent<MessageBoxSubPanel>();
				}
			}
		}
		return null;
	}

	private void ShowSubPanel(MessageBoxPanel.MessageBoxObject box)
	{
		// Replacing a box closes the earlier one first, so the old handle fires with None before
		// the new one is stored.
		if (this.activeSubPanel != null)
		{
			this.CloseSubPanel(MessageBoxResultTypes.None);
		}
		this.activeSubPanel = this.CreateSubPanel(box.PanelName);
		if (this.activeSubPanel != null)
		{
			this.activeSubPanel.Parent = this;
			this.activeSubPanel.OnOpen(box.Args);
		}
		this.ResultHandle = box.Handle;
		// Clears NGUI's selected object so input does not stay on whatever was selected before the
		// box appeared.
		UICamera.selectedObject = null;
	}

	/// <summary>
	/// Order matters: the sub panel's OnClose runs and the object is destroyed before the handle
	/// fires, so a handle that opens another box is not cleared by this call; the handle is nulled
	/// before it runs, so it fires once and the handle of a box it opens is kept.
	/// </summary>
	private void CloseSubPanel(MessageBoxResultTypes result)
	{
		if (this.activeSubPanel != null)
		{
			this.activeSubPanel.OnClose(result);
			UnityEngine.Object.Destroy(this.activeSubPanel.gameObject);
			this.activeSubPanel = null;
		}
		if (this.ResultHandle != null)
		{
			MessageBoxPanel.MessageBoxHandle handle = this.ResultHandle;
			this.ResultHandle = null;
			handle(result);
		}
	}

	private void ShowSubTipsPanel(MessageBoxPanel.MessageBoxObject box)
	{
		// Unlike ShowSubPanel, this stores no clone and closes nothing, so several tips can be up
		// at once and Hide does not remove them.
		MessageBoxSubPanel subPanel = this.CreateSubPanel(box.PanelName);
		if (subPanel != null)
		{
			subPanel.Parent = this;
			subPanel.OnOpen(box.Args);
		}
		UICamera.selectedObject = null;
	}

	public static void Show(string message, string caption, int buttons)
	{
		MessageBoxPanel.Show(message, caption, (MessageBoxButtonTypes)buttons, null);
	}

	public static void Show(string message, string caption, int buttons, LuaInterface.LuaFunction handle)
	{
		if (MessageBoxPanel.Instance == null)
		{
			return;
		}
		MessageBoxPanel.MessageBoxObject box;
		if (handle == null)
		{
			box = new MessageBoxPanel.MessageBoxObject("MsgBoxCommon", null, new object[]
			{
				message,
				caption,
				(MessageBoxButtonTypes)buttons
			});
		}
		else
		{
			box = new MessageBoxPanel.MessageBoxObject("MsgBoxCommon", delegate(MessageBoxResultTypes result)
			{
				// Lua numbers are doubles, so the result is passed as a double. The function is
				// disposed after its single call, and CloseSubPanel guarantees there is only one
				// by clearing the handle before calling it.
				handle.Call((double)(int)result);
				handle.Dispose();
			}, new object[]
			{
				message,
				caption,
				(MessageBoxButtonTypes)buttons
			});
		}
		MessageBoxPanel.Instance.ShowSubPanel(box);
	}

	public static void Show(string message, string caption, MessageBoxButtonTypes buttons, MessageBoxPanel.MessageBoxHandle handle = null)
	{
		if (MessageBoxPanel.Instance == null)
		{
			return;
		}
		MessageBoxPanel.MessageBoxObject box = new MessageBoxPanel.MessageBoxObject("MsgBoxCommon", handle, new object[]
		{
			message,
			caption,
			buttons
		});
		MessageBoxPanel.Instance.ShowSubPanel(box);
	}

	public static void ShowCustom(string panelName, MessageBoxPanel.MessageBoxHandle handle, params object[] args)
	{
		if (MessageBoxPanel.Instance == null)
		{
			return;
		}
		MessageBoxPanel.MessageBoxObject box = new MessageBoxPanel.MessageBoxObject(panelName, handle, args);
		MessageBoxPanel.Instance.ShowSubPanel(box);
	}

	public static void ShowMessage(string message, bool clickClose = false)
	{
		if (MessageBoxPanel.Instance == null)
		{
			return;
		}
		// A delay of -1 makes the box untimed. It stays until it is clicked (when clickClose is
		// true), replaced or hidden, or until the panel closes.
		MessageBoxPanel.MessageBoxObject box = new MessageBoxPanel.MessageBoxObject("MsgBoxMessage", null, new object[]
		{
			message,
			-1f,
			clickClose
		});
		MessageBoxPanel.Instance.ShowSubPanel(box);
	}

	public static void ShowMessage(string message, float delaySeconds)
	{
		if (MessageBoxPanel.Instance == null)
		{
			return;
		}
		// Shown as a tip that fades after delaySeconds and then destroys itself. With a delay of
		// zero or less, clickClose is false and nothing here closes it.
		MessageBoxPanel.MessageBoxObject box = new MessageBoxPanel.MessageBoxObject("MsgBoxMessage", null, new object[]
		{
			message,
			delaySeconds,
			false,
			true
		});
		MessageBoxPanel.Instance.ShowSubTipsPanel(box);
	}

	/// <summary>
	/// The fifth argument is a world position the tip is moved to; it has no timer, so a click
	/// closes it.
	/// </summary>
	public static void ShowMessage(string message, Vector3 pos)
	{
		if (MessageBoxPanel.Instance == null)
		{
			return;
		}
		MessageBoxPanel.MessageBoxObject box = new MessageBoxPanel.MessageBoxObject("MsgBoxMessage", null, new object[]
		{
			message,
			-1f,
			true,
			true,
			pos
		});
		MessageBoxPanel.Instance.ShowSubTipsPanel(box);
	}

	public static void Hide()
	{
		if (MessageBoxPanel.Instance == null)
		{
			return;
		}
		// Closes only the modal box, with None; tips stay on screen.
		MessageBoxPanel.Instance.CloseSubPanel(MessageBoxResultTypes.None);
	}

	public static bool IsShowing()
	{
		return !(MessageBoxPanel.Instance == null) && MessageBoxPanel.Instance.IsActive;
	}
}
