/*
 * Shows one item slot with a quality border, a name, a "+effect" label and a remaining count, and
 * hides the slot when given no template. UpdateItemInfo must run first: it stores the entry and
 * count and wires the long-press continue and release events to raise OnDummy with the entry and
 * icon transform. DecNumber uses up one from the count.
 */
using UnityEngine;

public class ExpInfoItem : MonoBehaviour {

	///////////////////////delegate area///////////////////////
	public delegate void VoidDelegate(int entry, Transform trans);
	public VoidDelegate OnDummy;
	///////////////////////delegate area///////////////////////
	
	int itemEntry = 0;
	int number = 0;
	
	public UITexture itemIcon;
	public UILabel numberLabel;
	public UISprite borderBox;
	public UILabel itemNameLabel;
	public UILabel itemEffectLabel;
	public UIPressContinueEvent longPressEvent;

	public bool IsThisItem(int entry)
	{
		return itemEntry == entry;
	}
	public bool DecNumber()
	{
		if(number > 0)
		{
			number --;
			numberLabel.text = number.ToString();
		}else
		{
			// At zero the label is left as it is and false tells the caller nothing was used.
			return false;
		}
		return true;
	}
	public void UpdateItemInfo(ItemTemplate mat=null, int count=0)
	{
		if(mat == null)
		{
			gameObject.SetActive(false);
			return;
		}else
		{
			gameObject.SetActive(true);
		}

		itemEntry = mat.entry;
		number = count;
		numberLabel.text = number.ToString();
		borderBox.spriteName = UIHelper.GetQualitySpriteName(mat.quality);
		itemNameLabel.text = mat.name;

		itemEffectLabel.text = "+"+ mat.effect.ToString();
		longPressEvent.OnContinue = DummyItem;
		longPressEvent.OnPressRelease = OnClickItem;
	}

	void DummyItem()
	{
		if(OnDummy != null)
		{
			OnDummy(itemEntry, itemIcon.transform);
		}
	}
	public void OnClickItem()
	{
		if(OnDummy != null)
		{
			OnDummy(itemEntry, itemIcon.transform);
		}
	}
}
