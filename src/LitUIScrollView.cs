using UnityEngine;

/// <summary>
/// A light list view: its items each hold a few rows. RefreshData asks the owner to fill the items
/// one after another with the message OnUpdateScrollData(LitUIScrollViewItem), sent up from the
/// view, until an item reports the end of the data; the items after it are hidden.
/// </summary>
public class LitUIScrollView : MonoBehaviour
{
    public LitUIScrollViewItem[] items = new LitUIScrollViewItem[0];

    public void RefreshData()
    {
        int index = 0;
        bool ended = false;
        foreach (LitUIScrollViewItem item in items)
        {
            if (ended)
            {
                item.gameObject.SetActive(false);
                continue;
            }
            item.gameObject.SetActive(true);
            item.startIndex = index;
            SendMessageUpwards("OnUpdateScrollData", item, SendMessageOptions.DontRequireReceiver);
            index += item.userItems.Length;
            ended = item.isEnded;
        }
    }
}
