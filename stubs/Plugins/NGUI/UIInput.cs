// Stand-in for NGUI's UIInput: an edit field. There is no keyboard; the value is set by code (or by
// whoever plays the user) and shown on its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public static UIInput selection;

    public UILabel label;
    [SerializeField] protected string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            if (label != null)
                label.text = mValue;
        }
    }

    /// <summary>Whether the field has the focus; setting it moves the event camera's selection.</summary>
    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value)
                UICamera.selectedObject = gameObject;
            else if (UICamera.selectedObject == gameObject)
                UICamera.selectedObject = null;
        }
    }

    void OnSelect(bool isSelected)
    {
        if (isSelected)
            selection = this;
        else if (selection == this)
            selection = null;
    }

    void OnDisable()
    {
        if (selection == this)
            isSelected = false;
    }
}
