/// <summary>
/// A sprite that can be shown greyed out: isEnabled false draws it in grey.
/// </summary>
public class UISpriteEx : UISprite
{
    private bool mIsEnabled = true;

    public bool isEnabled
    {
        get { return mIsEnabled; }
        set
        {
            mIsEnabled = value;
            color = value ? UnityEngine.Color.white : UnityEngine.Color.gray;
        }
    }
}
