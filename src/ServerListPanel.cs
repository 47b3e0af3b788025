/*
 * Login server picker. Show loads the server list through GameConfig if it is not loaded yet, then
 * refreshes the scroll view, which calls OnUpdateScrollData for each row. btnState decides whether
 * rows come from the recommended id list or from the full list. A row click reaches
 * OnClickServerItem through ServerListItem's SendMessageUpwards, hands the server to loginPanel
 * and closes the picker, and Refresh blanks the rows and reloads the list.
 */
using UnityEngine;
using msg;


public class ServerListPanel : MonoBehaviour {
	private enum ServerListState
	{
		RECOMMEND = 0,
		NORMAL
	};
	
	public GameObject backgroundObj;
	public UITweener tweener;
	public LoginPanel loginPanel;
	public ServerListItem[] recommondItemList;
	public ServerListItem[] serverItemList;
	public LitUIScrollView serverScrollView;
	public UIToggle Recommond;
	public UIToggle Listing;

	/// <summary>
	/// The selected tab persists across closes and is changed only by the two list buttons.
	/// </summary>
	private ServerListState btnState = ServerListState.RECOMMEND;
	
	public void Show(){
		if(GameConfig.Instance.serverListConfigData == null){
			// If loading fails, a message box appears and the scroll view is not refreshed.
			GameConfig.Instance.InitServerList((bool isOk)=>{
				if(isOk){
					UIUpdate();
				}else{
					MessageBoxPanel.Show(GameLocalization.GetValue("ui_server_list_init_error"), string.Empty, MessageBoxButtonTypes.OK);
					return;
				}
			});
		}else{
			UIUpdate();
		}
	}

	private void UIUpdate()
	{
		if(serverScrollView != null){
			serverScrollView.RefreshData();
		}
		
		backgroundObj.SetActive(true);
	}

	public void OnUpdateScrollData(LitUIScrollViewItem item)
	{
		item.FillUserItems((index,itemGo)=>{
			var serverItem = itemGo.GetComponent<ServerListItem>();
			switch(btnState)
			{
			case ServerListState.RECOMMEND:
				if(index >= GameConfig.Instance.serverListConfigData.recommond.Count){
					// Hiding the row and returning false ends the fill at the end of the
					// recommended list.
					serverItem.SetData(null);
					return false;
				}
				string id = GameConfig.Instance.serverListConfigData.recommond[index];
				GameConfig.ServerConfigData serverData = null;
				// A recommended id missing from serverList yields null, which hides that row, but
				// filling continues.
				GameConfig.Instance.serverListConfigData.serverList.TryGetValue(id,out serverData);
				serverItem.SetData(serverData,true);
				break;
			case ServerListState.NORMAL:
				if(index >= GameConfig.Instance.serverListConfigData.serverList.Count){
					serverItem.SetData(null);
					return false;
				}
				serverItem.SetData(GameConfig.Instance.serverListConfigData.list[index]);
				break;
			default:
				return false;
			}
			
			return true;
		});
	}

	public void OnClickClose()
	{
		backgroundObj.SetActive(false);
		// Closing hides the background and restarts the tweener from its beginning.
		tweener.ResetToBeginning();
		tweener.enabled = true;
	}

	/// <summary>
	/// Although private, this is reached by name from ServerListItem's SendMessageUpwards, so
	/// renaming it breaks server selection.
	/// </summary>
	private void OnClickServerItem(GameConfig.ServerConfigData serverData)
	{
		loginPanel.ShowCurServerData(serverData);
		OnClickClose();
	}

	public void OnClickBtnRefresh()
	{
		// Both fixed item arrays are blanked before the reload so that stale entries are not shown
		// while the list loads.
		for(int i=0;i<recommondItemList.Length;++i){
			var serverItem = recommondItemList[i];
			serverItem.SetData(null);
		}

		for(int i=0;i<serverItemList.Length;++i){
			var serverItem = serverItemList[i];
			serverItem.SetData(null);
		}

		GameConfig.Instance.InitServerList((bool isOk)=>{
			if(isOk){
				UIUpdate();
			}else{
				MessageBoxPanel.Show(GameLocalization.GetValue("ui_server_list_init_error"), string.Empty, MessageBoxButtonTypes.OK);
				return;
			}
		});
	}

	public void OnClickBtnRecommendList()
	{
		btnState = ServerListState.RECOMMEND;
		if(serverScrollView != null){
			serverScrollView.RefreshData();
		}
	}

	public void OnClickBtnNormalList()
	{
		btnState = ServerListState.NORMAL;
		if(serverScrollView != null){
			serverScrollView.RefreshData();
		}
	}
}
