/*
 * Notice board. PostPanel downloads a JSON notice list once from the configured notice server,
 * caches it in the static data field and lists the titles as PostGridItem rows in a scroll view.
 * Selecting a row calls UpdateText, which shows that notice's text either in lblText or inside one
 * of the texObjs picked by texId. Clear drops the cache, so the next open downloads again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PostGridItem : MonoBehaviour {
	private PostPanel panel;
	private PostPanel.Content data;
	
	public GameObject objNew;
	public GameObject objHot;
	public UILabel lblName;
	public UIToggle check;
	private int mIndex;

	/// <summary>
	/// dataIndex indexes the static PostPanel.data.list, so data must be loaded before rows are filled.
	/// </summary>
	public void SetData(int dataIndex, PostPanel _panel, bool needClick) {
		mIndex = dataIndex;
		data = PostPanel.data.list[dataIndex];
		panel = _panel;
		
		lblName.text = data.title;
		// The flags are bytes, and only a value of exactly 1 shows the tag.
		objNew.SetActive(data.bNew == 1);
		objHot.SetActive(data.bHot == 1);
		// The panel passes true for row 0 only, so the first notice is selected when the list
		// fills.
		if(needClick) {
			check.value = true;
		}
	}

	public void OnClickItem()
	{
		// The click also fires when the toggle is turned off; acting only while it is on ignores
		// deselection.
		if (!check.value) {
			return;
		}
		panel.UpdateText(mIndex);
	}
}
public class PostPanel : PanelLogic {
	public LitUIScrollView scrollView;
	public UILabel lblText;
	public UIScrollView textScrollView;
	public GameObject[] texObjs;

	public static NoticeData data;
	public static bool isFinish = false;
	
	private GameObject objTex;
	private int mIndex = -1;
	
	protected override void OnClose()
	{
		isFinish = true;
		base.OnClose();
	}

	protected override void OnOpen()
	{
		isFinish = false;
		mIndex = -1;
		base.OnOpen();

		if(data == null){
			StartCoroutine(readText());
		}else{
			Show();
		}
	}
	
	public static void Clear()
	{
		data = null;
	}
	
	IEnumerator readText() {
		// With no notice server configured, the panel closes itself.
		if(GameConfig.Instance == null || string.IsNullOrEmpty(GameConfig.Instance.gameConfigData.noticeServer)){
			OnClickClose();
			yield break ;
		}
		
		string url = GameConfig.Instance.gameConfigData.noticeServer + "?" + GameConfig.Instance.urlConfigParam;
		Debug.Log(url);
		WWW w3 = new WWW(url);
		while (!w3.isDone)
        {
			// WaitPanel on layer 2 is kept up while the request is pending and is taken down once
			// it finishes.
			if(!UIUtility.IsPanelShowing(2, "WaitPanel")){
				UIUtility.ShowPanel(2, "WaitPanel");
			}
			yield return null;
        }

		if(UIUtility.IsPanelShowing(2, "WaitPanel"))
		{
			UIUtility.HidePanel(2, "WaitPanel");
		}
		
		// On a network or parse error, the coroutine ends with data still null and the panel open
		// but empty; the next open retries the download.
		if (!string.IsNullOrEmpty(w3.error))
        {
			Debug.LogError("Connection Error : " + GameConfig.Instance.gameConfigData.noticeServer);
			w3.Dispose();
            yield break;
        }
		
		try{
			data = JsonHelper.ToObject<NoticeData>(w3.text, true);	
			if (data == null)
				throw new System.Exception("Error Json Format ...");
		}
		catch(System.Exception ex)
		{
			Debug.LogError("Can't Parse JsonStruct From noticeServer ! " + ex.ToString());
			w3.Dispose();
			yield break;
		}
		w3.Dispose();
		yield return null;

		Show();
	}

	private void Show()
	{
		scrollView.RefreshData();
	}
	
	private void OnUpdateScrollData(LitUIScrollViewItem scrollItem) {
		
		scrollItem.FillUserItems((dataIndex, itemGo) => {
			var grid = itemGo.GetComponent<PostGridItem>();
			if (dataIndex < data.list.Count && grid) {
				grid.SetData(dataIndex, this, dataIndex == 0);
			}
			// Returning false for indexes past the list tells the scroll view to stop filling
			// rows.
			return dataIndex < data.list.Count;
		});
	}

	public void UpdateText(int index)
	{
		// mIndex is reset to -1 on open, so the first selection after a reopen always applies.
		if (mIndex == index) {
			return;
		}
		if (index < 0 || index >= data.list.Count) {
			return;
		}
		
		mIndex = index;
		lblText.text = data.list[index].text;
		if (objTex != null) {
			// The previously shown texture object is hidden before a new one is chosen.
			objTex.SetActive(false);
		}
		lblText.gameObject.SetActive(true);
		
		// texId is 1-based, and 0 or less means no texture object; e.g. texId 2 selects
		// texObjs[1], and with only one texObj it is out of range, so only lblText shows.
		int texId = data.list[index].texId - 1;
		string texName = data.list[index].texName;
		if (texId >= 0 && texObjs.Length > texId) {
			objTex = texObjs[texId];
			if (objTex != null) {
				objTex.SetActive(true);

				Transform child = NGUITools.FindChild(objTex,"texLabel");
				if (child != null) {
					UILabel label = child.GetComponent<UILabel>();
					if(label != null) {
						label.text = data.list[index].text;
						// A texLabel inside the texture object takes the text in place of lblText.
						lblText.gameObject.SetActive(false);
					}
				}

				child = NGUITools.FindChild(objTex,"texSprite");
				if (child != null && !string.IsNullOrEmpty(texName)) {
					UITexture texture = child.GetComponent<UITexture>();
					if(texture != null) {
						texture.MainTexture = new TextureEx(texName);
					}
					
				}
			}
		}
		
		// The text scroll goes back to the top for each new notice.
		textScrollView.ResetPosition();
	}

	public class Content
	{
		public string title;
		public byte bNew;
		public byte bHot;
		public string text;
		public int texId;
		public string texName;
	}

	public  class NoticeData
	{
		public List<PostPanel.Content> list;
		public string weltext;
	}
}
