/*
 * A panel whose open and close hooks are empty.
 */
using UnityEngine;

public class UIWaitPanel : PanelLogic
{

    protected override void OnOpen()
    {
    }

    protected override void OnClose()
    {
    }

}
