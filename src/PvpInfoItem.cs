/*
 * Fills or clears one PvP entry: portrait, level, star count, quality bonus and quality frame.
 */
using UnityEngine;

public class PvpInfoItem : MonoBehaviour {

	public UITexture headImg;		//头像
	public UILabel levelLabel; 		//等级
	public UILabel starLabel; 		//星级
	public UILabel qualityLabel;  	//品质等级
	public GameObject[] qualityBox; //品质等级框
	public void Show(TextureEx icon, int level, int star, int quality, int qualityLV){
		headImg.MainTexture = icon;
		// Level 12 shows as LV12. Below, the char and string concatenate, so a quality of 3 shows
		// as +3.
		levelLabel.text = "LV" + level;
		starLabel.text = star.ToString();
	    qualityLabel.text = '+' + quality.ToString();
	    // Only the frame at index qualityLV stays active; a value outside the array leaves every
	    // frame off.
	    for (int index = 0; index < qualityBox.Length; index++) {
	        qualityBox[index].SetActive(index == qualityLV);
	    }
	}

	public void Hide(){
		headImg.mainTexture = null;
		levelLabel.text = string.Empty;
		starLabel.text = string.Empty;
	    qualityLabel.text = string.Empty;
        for (int index = 0; index < qualityBox.Length; index++) {
            qualityBox[index].SetActive(false);
        }
	}
}
