// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture): nothing is drawn,
// they keep the values the game sets and reads.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }

    [SerializeField] string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName = "";

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;
    TextureEx mTextureEx;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    /// <summary>The game's own addition: the texture given as a TextureEx (a texture by asset path); one already loaded is shown.</summary>
    public TextureEx MainTexture
    {
        get { return mTextureEx; }
        set
        {
            mTextureEx = value;
            if (value != null && value.texture != null)
                mTexture = value.texture;
        }
    }
}
