/*
 * Shows a warrior card's icon, level, stars, quality frame and template name in a result entry.
 */
using UnityEngine;

public class PVPResultHeadItem : MonoBehaviour {

	public UIMaskedTexture headeIcon;
	
	public UILabel levelLabel;
	
	public UILabel starLabel;
	
	public UISprite bgBox;
	
	public UISprite borderBox;
	
	public UILabel nameLabel;
	
	public void FlushHeadInfo(WarriorCard card)
	{
		// A null card hides the entry and leaves its widgets as they were.
		if (card == null)
		{
			gameObject.SetActive(false);
			return;
		}

        headeIcon.MainTexture = card.warriorIcon;

        levelLabel.text = card.level.ToString();
        starLabel.text = card.stars.ToString();

        bgBox.spriteName = UIHelper.GetQualityBackgroudSpriteName(card.quality);
        borderBox.spriteName = UIHelper.GetQualityBorderSpriteName(card.quality);

        nameLabel.text = card.template.name;
	}
}
