/*
 * The view for one upgrade material. Show links it with its UpmaterialItem in both directions, so
 * the data object can refresh the count and selection marker later. It also routes press events to
 * the item's pick or return callbacks.
 */
using UnityEngine;

public class UIUpmaterialItem : MonoBehaviour
{

    public UpmaterialItem info; //强化材料物品信息

    public UITexture icon;      // icon
    public UILabel numberLabel; // 数量
    public UISprite borderBox;  // 边框
    public GameObject havSelMatObject;  // 选中是否可强化材料
	public UIPressContinueEvent enablePressEvent;	// 可选中 选中和拖动释放事件
	public UIPressContinueEvent disabelPressEvent;	// 不可选中 选中和拖动释放事件

    public void Show(UpmaterialItem item)
    {
        this.info = item;
        // This back link is what lets UpmaterialItem update numberLabel and havSelMatObject.
        item.uiInfo = this;

        this.icon.MainTexture = new TextureEx(info.matTemplate.icon, null);
        this.numberLabel.text = info.number.ToString();
        havSelMatObject.SetActive(info.havSelMaterial);

		if(enablePressEvent != null)
		{
			// Both holding and releasing pick the material, while the disabled event's hold and
			// release both return it.
			enablePressEvent.OnContinue = OnClickMaterial;
			enablePressEvent.OnPressRelease = OnClickMaterial;
		}
		
		if(disabelPressEvent != null)
		{
			disabelPressEvent.OnContinue = OnClickRetMat;
			disabelPressEvent.OnPressRelease = OnClickRetMat;
		}
    }

    public void Hide()
    {
    }

    //点击选择材料
    public void OnClickMaterial()
    {
        // Does nothing when the item has no callback set.
        if (info.OnPick != null)
        {
            info.OnPick(this.info);
        }
    }

    //点击返回材料
    public void OnClickRetMat()
    {
        if (info.OnReturn != null)
        {
            info.OnReturn(this.info);
        }
    }
}
