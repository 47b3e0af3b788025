/*
 * Shows a list of rewarded items. ShowRewardPanel checks the arrays, stores them and an optional
 * close callback in static fields, then opens the panel. OnOpen reads those statics to fill the
 * grid, and OnClose invokes the callback. The statics are never cleared, so opening the panel
 * without ShowRewardPanel repeats the last rewards and callback.
 */
using UnityEngine;

public class RewardPanel : PanelLogic
{
	public UITweener tweener;
	public UILabel titleLabel;
	public UIGrid itemGrid;
	public RewardPanelGridItem[] gridItems;

	static string titleSave;
	static ItemTemplate[] itemsSave;
	static int[] countArraySave;
	static System.Action onCloseCallbackSave;

	public static void ShowRewardPanel(string title, ItemTemplate[] items, int[] countArray, System.Action onClose = null)
	{
		// Null or mismatched arrays return before anything is saved or opened, so nothing is
		// shown.
		if(items == null || countArray == null)
		{
			return;
		}
		if(items.Length != countArray.Length)
		{
			Debug.LogWarning("[RewardPanel::SetData]Length of items is not equal to length of countArray.");
			return;
		}
		titleSave = title;
		countArraySave = countArray;
		itemsSave = items;
		onCloseCallbackSave = onClose;

		UIUtility.ShowPanel("RewardPanel");
	}
	
	protected override void OnOpen()
	{
		SetData(titleSave, itemsSave, countArraySave);
	}

	protected override void OnClose()
	{
		if(onCloseCallbackSave != null)
		{
			onCloseCallbackSave();
		}
	}
	
	public void SetData(string title, ItemTemplate[] items,int[] countArray){
		titleLabel.text = title;
		
		// The title and tween are applied before the arrays are checked, so rejected data still
		// sets the title and replays the animation.
		tweener.ResetToBeginning();
		tweener.PlayForward();
		
		if(items == null || countArray == null)
		{
			return;
		}

		if(items.Length != countArray.Length)
		{
			Debug.LogWarning("[RewardPanel::SetData]Length of items is not equal to length of countArray.");
			return;
		}
		// Slots beyond the item count are hidden, and items beyond gridItems.Length are not shown;
		// e.g. 3 items and 5 slots show slots 0–2 and hide 3–4.
		for(int i=0;i<gridItems.Length;++i)
		{
			RewardPanelGridItem gridItem = gridItems[i];
			if(i<items.Length)
			{
				gridItem.ShowItem(items[i], countArray[i]);
			}else{
				gridItem.HideItem();
			}
		}
		
		// Repositioning after hiding slots lets the grid close the gaps.
		itemGrid.Reposition();
	}
}
