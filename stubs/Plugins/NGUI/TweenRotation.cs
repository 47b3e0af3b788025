// Stand-in for NGUI's TweenRotation: turns the object's local rotation from the Euler angles "from"
// to "to".
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(Vector3.Lerp(from, to, factor));
    }
}
