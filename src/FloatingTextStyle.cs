/*
 * Holds the serializable look of one floating text: font, colours, gradient, label effect,
 * optional prefix icon, background sprite and animation curves for offset, alpha and scale. The
 * font lives in one of two fields, and ambigiousFont reads the TrueType one first.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FloatingTextStyle
{
	public int fontSize = 20;
	public UnityEngine.Object ambigiousFont
	{
		get
		{
			if (trueTypeFont != null)
				return trueTypeFont;
			else if (bitmapFont != null)
				return bitmapFont;
			else
				return null;
		}
		// Setting one font type clears the other; a value of neither type, null included, leaves
		// both fields unchanged.
		set
		{
			if (value is Font)
			{
				trueTypeFont = value as Font;
				bitmapFont = null;
			}
			else if (value is UIFont)
			{
				bitmapFont = value as UIFont;
				trueTypeFont = null;
			}
		}
	}

	public UIFont bitmapFont;
	public Font trueTypeFont;
	public FontStyle fontStyle;
	public Color color = Color.white;
	public bool applyGradient = false;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(.7f, .7f, .7f);
	public UILabel.Effect effect;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = new Vector2(1f, 1f);

	public string prefixIconEntry = string.Empty;
	public int prefixIconWidth = 32;
	public int prefixIconHeight = 32;

	/// <summary>
	/// The cache is static, so all styles share it and each entry is loaded once; a null load
	/// result is stored too.
	/// </summary>
	static Dictionary<string, TextureEx> prefixIconCache = new Dictionary<string, TextureEx>();
	public TextureEx prefixIcon 
	{
		get
		{
			if (string.IsNullOrEmpty(prefixIconEntry))
				return null;

			if (!prefixIconCache.ContainsKey(prefixIconEntry))
			{
				prefixIconCache[prefixIconEntry] = TextureLoader.LoadUITexture(prefixIconEntry);
			}
			return prefixIconCache[prefixIconEntry];
		}
	}

	public UIAtlas bgAtlas;
	public string bgSpriteName = string.Empty;
	public Vector2 bgMargin = new Vector2(3f, 3f);

	public Vector2 startOffset = new Vector2(0, 20);

	public AnimationCurve offsetXCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
	/// <summary>
	/// The rise goes from 0 at curve time 0 to 120 at time 1.
	/// </summary>
	public AnimationCurve offsetYCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 120));
	public AnimationCurve alphaCurve = new AnimationCurve(new Keyframe(1, 1), new Keyframe(1, 0));
	/// <summary>
	/// The scale grows from 0 to full size over the first quarter of curve time.
	/// </summary>
	public AnimationCurve scaleCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.25f, 1));
}
