/// <summary>
/// Loads the UI textures named in the UITextureTemplate table.
/// </summary>
public static class TextureLoader
{
    /// <summary>
    /// The texture of the table's row with this name; null when there is no such row.
    /// </summary>
    public static TextureEx LoadUITexture(string name)
    {
        UITextureTemplate template = TemplateDict<string, UITextureTemplate>.GetTemplate(name);
        if (template == null)
        {
            UnityEngine.Debug.LogWarning("No UI texture " + name);
            return null;
        }
        return new TextureEx(template.assetPath);
    }
}
