/*
 * One reward slot. RIDE and SHOW items get the card layout, and every other item gets the item
 * layout; the slot then fills the icon, labels and quality sprite of that layout. The third, soul
 * layout is reached only if bonusType holds a value other than 0 or 1, which ShowItem itself never
 * assigns.
 */
using UnityEngine;

public class RewardPanelGridItem:MonoBehaviour{
    public GameObject cardItem;
    public UITexture cardIcon;
    public UILabel cardLVLabel;
    public UILabel cardStarLabel;
    public UISprite cardQualitySprite;
    
    public GameObject itemItem;
    public UITexture itemIcon;
    public UILabel itemNumberLabel;
    public UISprite itemQualitySprite;

    public GameObject soulItem;
    public UITexture soulIcon;
    public UILabel soulNumberLabel;
    public UISprite soulQualitySprite;
	
	private ItemTemplate template;
    
    //0卡牌类型， 1道具类型，
    private int bonusType = 0;
    
    public void ShowItem(ItemTemplate item, int count){
        gameObject.SetActive(true);
		template = item;
		// With a null item, bonusType keeps its value from the previous call, and the chosen
		// branch then dereferences template.
		if(template != null)
		{
			if(template.mainType == (int)ItemTemplate.MainType.RIDE 
				|| template.mainType == (int)ItemTemplate.MainType.SHOW)
			{
				bonusType = 0;
			}else{
				bonusType = 1;
			}
		}

        if(bonusType <= 0){
            cardItem.SetActive(true);
            itemItem.SetActive(false);
            soulItem.SetActive(false);
            cardIcon.MainTexture = new TextureEx(template.icon);
            // The card's level label is always "1", and the star label shows the item's effect
            // value.
            cardLVLabel.text = "1";
            cardStarLabel.text = template.effect.ToString();
            cardQualitySprite.spriteName = UIHelper.GetQualityBorderSpriteName(template.quality);
        }else if(bonusType == 1){
            cardItem.SetActive(false);
            itemItem.SetActive(true);
            soulItem.SetActive(false);
            itemIcon.MainTexture = new TextureEx(template.icon);
            // The count is shown as given, including 0.
            itemNumberLabel.text = count.ToString();
            itemQualitySprite.spriteName = UIHelper.GetQualitySpriteName(template.quality);
        }else{
            cardItem.SetActive(false);
            itemItem.SetActive(false);
            soulItem.SetActive(true);
            soulIcon.MainTexture = new TextureEx(template.icon);
            soulNumberLabel.text = count.ToString();
            soulQualitySprite.spriteName = UIHelper.GetQualityBorderSpriteName(template.quality);
        }
    }
	
	public void HideItem(){
		// Hiding deactivates the whole slot; ShowItem reactivates it.
		gameObject.SetActive(false);
	}

}
