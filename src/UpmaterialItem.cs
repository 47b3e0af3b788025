/*
 * Data for one upgrade material: its template, displayed count, selection flag and the callbacks
 * the view invokes. Each setter also refreshes the linked view when one is attached.
 */
using UnityEngine;

public class UpmaterialItem
{
    public delegate void VoidDelegate(UpmaterialItem mat);

    public VoidDelegate OnPick; 	// 选择材料委托
    public VoidDelegate OnReturn; 	// 返回材料委托

    public int itemIndex;
    public ItemTemplate matTemplate;
    public int number;					// 显示的数量
    public bool havSelMaterial; 			// 选中为强化材料

    public UIUpmaterialItem uiInfo;			// ui

    /// <summary>
    /// Stores the count as given, with no clamping.
    /// </summary>
    public void UpdateNumber(int count){
        this.number = count;
        if (uiInfo != null)
        {
            uiInfo.numberLabel.text = number.ToString();
        }
    }

    public void DecNumber(){

        // Never drops below zero; decrementing 0 gives -1, which is reset to 0.
        this.number --;
        if (this.number < 0) {
            this.number =0;
        }
        if (uiInfo != null)
        {
            uiInfo.numberLabel.text = number.ToString();
        }
    }

    public void HaveSelectMaterial(bool have)
    {
        this.havSelMaterial = have;
        // Unity's object test also treats a destroyed view as absent.
        if (uiInfo)
        {
            uiInfo.havSelMatObject.SetActive(have);
        }
    }
}
