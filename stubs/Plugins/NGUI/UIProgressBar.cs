// Stand-in for NGUI's UIProgressBar and UISlider: the bar's value from 0 to 1; nothing is drawn.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] protected float mValue = 1f;

    public UIWidget foregroundWidget;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }

    /// <summary>The bar's widgets' alpha (the foreground's).</summary>
    public float alpha
    {
        get { return foregroundWidget != null ? foregroundWidget.alpha : 1f; }
        set { if (foregroundWidget != null) foregroundWidget.alpha = value; }
    }
}

public class UISlider : UIProgressBar
{
}
