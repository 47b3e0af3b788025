/*
 * Fills one enemy warrior slot in a PVP view with an icon, a level, a star count and quality-based
 * background and border sprites.
 */
using UnityEngine;

public class PVPEnemyWarriorInfo : MonoBehaviour {
	
	public UITexture headIcon;	
	public UILabel levelLabel;
	public UILabel starLabel;
	
	public UISprite sprQualityBorderCard;
	
	public UISprite sprQualityBgCard;

	
	public void ShowInfo(TextureEx icon, int level = 1, int star = 0, int quality = 0)
	{
		// A null icon hides the slot and skips every other field.
		if (icon == null)
		{
			gameObject.SetActive(false);
			return;
		}
		
		gameObject.SetActive(true);
		
		headIcon.MainTexture = icon;
		
		levelLabel.text = level.ToString();
		starLabel.text = star.ToString();
		
		sprQualityBgCard.spriteName = UIHelper.GetQualityBackgroudSpriteName(quality);
		sprQualityBorderCard.spriteName = UIHelper.GetQualityBorderSpriteName(quality);
	}
}
