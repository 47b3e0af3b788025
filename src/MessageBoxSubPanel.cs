/*
 * Base class for the boxes MessageBoxPanel shows; the panel sets Parent before it calls OnOpen
 * with the box's arguments.
 */
using UnityEngine;

public class MessageBoxSubPanel : MonoBehaviour
{

	[HideInInspector]
	public MessageBoxPanel Parent;

	public virtual void OnOpen(object[] args)
	{
	}

	public virtual void OnClose(MessageBoxResultTypes result)
	{
	}
}
