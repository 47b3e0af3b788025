// Stand-in for NGUI's UIButton and UIToggle: a click (the OnClick message the event camera sends) runs
// the delegates of the button, or flips the toggle.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public GameObject tweenTarget;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] Color mDefaultColor = Color.white;

    /// <summary>The colour of the button's widget when it is not pressed or hovered.</summary>
    public Color defaultColor
    {
        get { return mDefaultColor; }
        set
        {
            mDefaultColor = value;
            UIWidget widget = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
            if (widget != null)
                widget.color = value;
        }
    }

    protected virtual void OnClick()
    {
        if (current != null)
            return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    /// <summary>Toggles of the same non-zero group are exclusive.</summary>
    public int group = 0;

    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mIsActive;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted)
                startsActive = value;
            else
                Set(value);
        }
    }

    void Start()
    {
        if (mStarted)
            return;
        mStarted = true;
        mIsActive = !startsActive;
        Set(startsActive);
    }

    void OnClick()
    {
        value = !value;
    }

    void Set(bool state)
    {
        if (mIsActive == state)
            return;
        mIsActive = state;
        if (current != null)
            return;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = null; }
    }
}
