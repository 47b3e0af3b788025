using UnityEngine;

/// <summary>
/// Effects played on the UI, from UIEffectTemplate, under the UI root's "UIEffect" node.
/// </summary>
public static class UIEffect
{
    /// <summary>
    /// Plays effect entry at (x, y) on the UI; an unknown entry plays nothing.
    /// </summary>
    public static void PlayAt(int entry, float x, float y)
    {
        UIEffectTemplate template = TemplateDict<int, UIEffectTemplate>.GetTemplate(entry);
        if (template == null)
        {
            Debug.LogWarning("UIEffect " + entry + " is not in UIEffectTemplate");
            return;
        }
        AssetLoader.Load(template.assetPath, delegate(Object asset)
        {
            if (asset == null)
            {
                return;
            }
            GameObject effect = (GameObject)Object.Instantiate(asset);
            GameObject root = GameObject.Find("UIEffect");
            if (root != null)
            {
                effect.transform.AttachTo(root.transform, true);
            }
            effect.transform.localPosition = new Vector3(x, y, 0f);
        });
    }
}
