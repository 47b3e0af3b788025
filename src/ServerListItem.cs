/*
 * One row of the server list. SetData hides the row for null data; otherwise it shows the name, a
 * localized status, the status colours, a status texture and the new-server tag. A click sends the
 * stored server data upward by SendMessageUpwards to a parent handler such as
 * ServerListPanel.OnClickServerItem.
 */
using UnityEngine;

public class ServerListItem : MonoBehaviour
{
	public UILabel lblServerName;
	public UILabel lblServerStatus;
	public GameObject objNewServerTag;

	private GameConfig.ServerConfigData serverData;

	public void SetData(GameConfig.ServerConfigData data, bool isRecommond = false)
	{
		// The data is stored before the null check, so null clears it and OnClickServer then
		// ignores clicks.
		serverData = data;
		if(data == null){
			gameObject.SetActive(false);
			return;
		}

		lblServerName.text = serverData.name;
		// The localization key is built from the enum member name; a status that is not a defined
		// member gives a null name and the key "ui_server_status_".
		string statusName = System.Enum.GetName(typeof(GameConfig.ServerStatus),(GameConfig.ServerStatus)serverData.status);
		lblServerStatus.text = GameLocalization.GetValue(string.Format("ui_server_status_{0}",statusName));

		lblServerName.color = UIHelper.GetServerStatusColor((GameConfig.ServerStatus)serverData.status);
		lblServerStatus.color = UIHelper.GetServerStatusColor((GameConfig.ServerStatus)serverData.status);

		Transform state = NGUITools.FindChild(gameObject,"State");
		if(state != null)
		{
			UITexture stateTex = state.GetComponent<UITexture>();
			LuaInterface.LuaTable tex = 
				TemplateLuaData.GetUITextureTemplateData("login_state" + serverData.status);
			if(stateTex != null && tex != null){
				stateTex.MainTexture = new TextureEx((string)tex["assetPath"]);
			}
		}

		objNewServerTag.SetActive(serverData.isnew == 1);
		gameObject.SetActive(true);
	}

	public void OnClickServer()
	{
		if(serverData == null){
			return;
		}
		// DontRequireReceiver avoids an error when no ancestor handles the message.
		SendMessageUpwards("OnClickServerItem",serverData,SendMessageOptions.DontRequireReceiver);
	}
}
