/// <summary>
/// A UI texture drawn through a mask (the round head icons); it takes its picture as UITexture does.
/// </summary>
public class UIMaskedTexture : UITexture
{
}
