// Stand-in for NGUI's UIPanel: a panel's draw depth and alpha; nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] int mDepth = 0;
    [SerializeField] float mAlpha = 1f;

    public int depth { get { return mDepth; } set { mDepth = value; } }
    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}
