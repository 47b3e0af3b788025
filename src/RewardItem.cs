/*
 * Fills one reward row from a RewardTemplate. It looks up the item template by itemEntry and shows
 * the name, the icon, the numeric quality and an "x"-prefixed count; the quality texture is always
 * hidden.
 */
using UnityEngine;

public class RewardItem : MonoBehaviour {
	public UILabel lblInfo;
	public UITexture texIcon;
	public UILabel lblQuality;
	public UITexture texQuality;
	public UILabel lblCount;
	
	public void SetData(RewardTemplate template){
		ItemTemplate item = TemplateDict<int,ItemTemplate>.GetTemplate(template.itemEntry);
		if(lblInfo){
			lblInfo.text = item.name;
		}
		if(lblCount){
			// An itemCount of 5 displays "x5".
			lblCount.text = "x"+template.itemCount;
		}
		if(texIcon){
			texIcon.MainTexture = new TextureEx(item.icon);
		}
		if(lblQuality){
			lblQuality.text = item.quality.ToString();
		}
		if(texQuality){
			texQuality.gameObject.SetActive(false);
		}
	}
}
