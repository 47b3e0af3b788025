// Stand-in for NGUI's UICamera: the event camera. There is no touch input here; it keeps the selected
// object and tells objects when they gain or lose the selection.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static GameObject mSelected;

    /// <summary>The object that has the keyboard focus; it gets OnSelect(false), the new one OnSelect(true).</summary>
    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value)
                return;
            GameObject old = mSelected;
            mSelected = value;
            if (old != null)
                old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            if (value != null)
                value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
        }
    }
}
