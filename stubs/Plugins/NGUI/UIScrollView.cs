// Stand-in for NGUI's UIScrollView: nothing scrolls; ResetPosition puts the content back where it
// started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    Vector3 mStartPosition;

    void Awake()
    {
        mStartPosition = transform.localPosition;
    }

    public void ResetPosition()
    {
        transform.localPosition = mStartPosition;
    }
}
