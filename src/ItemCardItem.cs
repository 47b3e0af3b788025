/*
 * A reusable cell that shows one of three layouts: a card view, a plain item view or a ride-type
 * item view. It picks the layout by toggling goCard, goItem and goSoulItem, and fills only the
 * widgets that are assigned. SetWarriorCard and SetCreature show the card layout from a card or a
 * creature template. SetData looks up an item template and chooses the layout from its main type.
 * Every widget is null-checked, so a prefab may wire up any subset of them, and itemTpl is the
 * only state shared with OnTooltip.
 */
using UnityEngine;

public class ItemCardItem : MonoBehaviour {
	public GameObject goCard;
	public UILabel lblLevelCard;
	public UILabel lblStarCard;
	public UISprite sprQualityBgCard;
	public UISprite sprQualityBorderCard;
	public UITexture texJobCard;
	public UITexture texBgCard;
	public UILabel lblNameCard;
	public UITexture texIconCard;
	/// <summary>
	/// When true, the card portrait comes from GetWarriorHalfIcon instead of GetWarriorIcon; only
	/// the WarriorCardTemplate path reads it, and the creature path ignores it.
	/// </summary>
	public bool useHalfIcon = false;

	public GameObject goItem;
	public UILabel lblNameItem;
	public UITexture texIconItem;
	public UILabel lblCountItem;
	public UISprite sprQualityBorderItem;

	public GameObject goSoulItem;
	public UILabel lblNameSoulItem;
	public UITexture texIconSoulItem;
	public UILabel lblCountSoulItem;
	
	private ItemTemplate itemTpl = null;

	public void SetWarriorCard(WarriorCard card = null)
	{
		itemTpl = null;
		if(goCard != null){
			goCard.SetActive(true);
		}
		if(goItem != null){
			goItem.SetActive(false);
		}
		if(goSoulItem != null){
			goSoulItem.SetActive(false);
		}
		
		// With no card (the default argument), control falls through to UIClearWarriorCard, so the
		// card layout stays visible but blanked.
		if(card != null){
			UIUpdateCard(card.template,card.stars,card.quality,card.level);
			return;
		}
		
		UIClearWarriorCard();
	}
	
	//创建生物
	public void SetCreature(int creatureEntry)
	{
		itemTpl = null;
		if(goCard != null){
			goCard.SetActive(true);
		}
		if(goItem != null){
			goItem.SetActive(false);
		}
		if(goSoulItem != null){
			goSoulItem.SetActive(false);
		}
		
		CreatureTemplate temp = TemplateDict<int,CreatureTemplate>.GetTemplate(creatureEntry);
		// An unknown entry returns after the layout switch, so the card frame is shown but keeps
		// whatever text and textures a previous fill left in it.
		if(temp == null){
			return;
		}
		UIUpdateCard(temp);
	}

	public void SetData(int itemEntry, int itemCount)
	{
		itemTpl = TemplateDict<int,ItemTemplate>.GetTemplate(itemEntry);
		// An unknown item entry returns before any layout is touched, so the cell keeps its
		// previous layout and contents, yet itemTpl is now null and tooltips stop.
		if(itemTpl == null){
			return;
		}
		// All three roots are hidden first, and then one branch re-enables its own; if that
		// branch's root is unassigned, nothing is shown.
		if(goCard != null){
			goCard.SetActive(false);
		}
		if(goItem != null){
			goItem.SetActive(false);
		}
		if(goSoulItem != null){
			goSoulItem.SetActive(false);
		}
		
		if(itemTpl.mainType == (int)ItemTemplate.MainType.SHOW){
			if(goCard != null){
				goCard.SetActive(true);
				// For SHOW items, subType is the WarriorCardTemplate key and effect is passed as
				// the star level, with level defaulting to 1; e.g. subType 12 and effect 3 show
				// card template 12 with "3" stars and level "1".
				var showTpl = TemplateDict<int,WarriorCardTemplate>.GetTemplate(itemTpl.subType);
				if(showTpl != null){
					UIUpdateCard(showTpl,itemTpl.effect,itemTpl.quality);
				}
			}
		}else if(itemTpl.mainType == (int)ItemTemplate.MainType.RIDE){
			// RIDE items use the soul layout.
			if(goSoulItem != null){
				goSoulItem.SetActive(true);
				UIUpdateSoulItem(itemTpl,itemCount);
			}
		}else{
			if(goItem != null){
				goItem.SetActive(true);
				UIUpdateItem(itemTpl,itemCount);
			}
		}
	}

	private void UIUpdateCard(CreatureTemplate creature)
	{
		if(lblNameCard != null)
		{
			lblNameCard.text = creature.name;
			lblNameCard.color = UIHelper.GetQualityColor(creature.quality);
		}
		if(lblLevelCard != null)
		{
			lblLevelCard.text = creature.level.ToString();
		}
		if(lblStarCard != null)
		{
			lblStarCard.text = creature.star.ToString();
		}
		
		if(sprQualityBgCard != null)
		{
			sprQualityBgCard.spriteName = UIHelper.GetQualityBackgroudSpriteName(creature.quality);
		}
		if(sprQualityBorderCard != null)
		{
			sprQualityBorderCard.spriteName = UIHelper.GetQualityBorderSpriteName(creature.quality);
		}
		
		if(texIconCard != null)
		{
			var avatar = TemplateDict<int,AvatarTemplate>.GetTemplate(creature.avatarEntry);
			if(avatar != null){
				texIconCard.MainTexture = new TextureEx(avatar.iconPath);
			}
		}
	}

	private void UIClearWarriorCard()
	{
		if(lblNameCard != null)
		{
			lblNameCard.text = string.Empty;
			// Clearing sets the name colour from quality 1 and the sprites from quality 0, and
			// writes "0" rather than an empty star label.
			lblNameCard.color = UIHelper.GetQualityColor(1);
		}
		if(lblLevelCard != null)
		{
			lblLevelCard.text = string.Empty;
		}
		if(lblStarCard != null)
		{
			lblStarCard.text = "0";
		}
		
		if(sprQualityBgCard != null)
		{
			sprQualityBgCard.spriteName = UIHelper.GetQualityBackgroudSpriteName(0);
		}
		if(sprQualityBorderCard != null)
		{
			sprQualityBorderCard.spriteName = UIHelper.GetQualityBorderSpriteName(0);
		}
		
		if(texIconCard != null)
		{
			texIconCard.MainTexture = null;
		}
	}

	private void UIUpdateCard(WarriorCardTemplate card, int starLevel, int quality, int level = 1)
	{
		if(lblNameCard != null)
		{
			lblNameCard.text = card.name;
			// The name colour comes from the ItemTemplate whose entry equals the card's entry, not
			// from the quality argument; if no such item exists, the label keeps its old colour.
			// This local shadows the itemTpl field, which stays unchanged.
			ItemTemplate itemTpl = TemplateDict<int,ItemTemplate>.GetTemplate(card.entry);
			if(itemTpl != null){
				lblNameCard.color = UIHelper.GetQualityColor(itemTpl.quality);
			}
		}
		if(lblLevelCard != null)
		{
			lblLevelCard.text = level.ToString();
		}
		if(lblStarCard != null)
		{
			lblStarCard.text = starLevel.ToString();
		}
		
		if(sprQualityBgCard != null)
		{
			sprQualityBgCard.spriteName = UIHelper.GetQualityBackgroudSpriteName(quality);
		}
		if(sprQualityBorderCard != null)
		{
			sprQualityBorderCard.spriteName = UIHelper.GetQualityBorderSpriteName(quality);
		}
		
		if(texJobCard != null)
		{
			texJobCard.MainTexture = new TextureEx(card.GetWarriorJobIcon());
		}
		if(texIconCard != null)
		{
			// The same quality value selects the portrait, the half portrait and the background,
			// so all three stay consistent with the border sprites.
			var path = !useHalfIcon ? card.GetWarriorIcon(quality) : 
				card.GetWarriorHalfIcon(quality);
			texIconCard.MainTexture = new TextureEx(path);
		}
		if(texBgCard != null)
		{
			texBgCard.MainTexture = new TextureEx(card.GetWarriorHalfBGIcon(quality));
		}
	}

	private void UIUpdateItem(ItemTemplate item, int count)
	{
		if(lblNameItem != null)
		{
			lblNameItem.text = item.name;
			lblNameItem.color = UIHelper.GetQualityColor(item.quality);
		}
		if(lblCountItem != null)
		{
			// A count of 0 or less hides the label.
			lblCountItem.gameObject.SetActive(count > 0);
			if(count > 0){
				lblCountItem.text = count.ToString();
			}
		}
		if(texIconItem != null)
		{
			texIconItem.MainTexture = new TextureEx(item.icon);
		}
		
		if(sprQualityBorderItem != null)
		{
			// MATERIAL items of subtype LAND get the fragment border sprite; every other item gets
			// the regular quality sprite.
			if(item.mainType == (int)ItemTemplate.MainType.MATERIAL && 
			   item.subType == (int)ItemTemplate.SubType.LAND)
			{
				sprQualityBorderItem.spriteName = UIHelper.GetFragmentQualitySpriteName(item.quality);
			}else{
				sprQualityBorderItem.spriteName = UIHelper.GetQualitySpriteName(item.quality);
			}
		}
	}

	private void UIUpdateSoulItem(ItemTemplate item, int count)
	{
		if(lblNameSoulItem != null)
		{
			lblNameSoulItem.text = item.name;
			lblNameSoulItem.color = UIHelper.GetQualityColor(item.quality);
		}
		if(lblCountSoulItem != null)
		{
			lblCountSoulItem.gameObject.SetActive(count > 0);
			if(count > 0){
				lblCountSoulItem.text = count.ToString();
			}
		}
		if(texIconSoulItem != null)
		{
			texIconSoulItem.MainTexture = new TextureEx(item.icon);
		}
		
		// The soul layout has no border field of its own and writes to sprQualityBorderItem, the
		// same sprite the plain item layout uses.
		if(sprQualityBorderItem != null)
		{
			sprQualityBorderItem.spriteName = UIHelper.GetQualitySpriteName(item.quality);
		}
	}
	
	/// <summary>
	/// Tooltips work only after SetData; hero and creature cards clear itemTpl.
	/// </summary>
	public void OnTooltip(bool show)
	{
		// Hiding runs before the itemTpl check, so a tip opened before the cell was refilled as a
		// card still closes.
		if(!show){
			TipsPanel.HideTips();
			return;
		}
		if(itemTpl == null){
			return;
		}
		
		TipsPanel.ShowTips("TipsItemMiniPanel",itemTpl.entry);
	}
}
