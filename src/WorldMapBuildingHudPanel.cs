/*
 * Labels a world-map chapter building and shows its lock, progress and arrow state from Lua
 * chapter data. Start waits for the main player, takes the WorldMapBuilding from the HUD target's
 * parameter and names the panel after its map id. Each enable starts a coroutine that waits for
 * that building and then sets the lock, slider and arrow. Update calls Show each frame and records
 * the main warrior's position for the arrow math.
 */
using UnityEngine;
using System.Collections;

public class WorldMapBuildingHudPanel : HudPanelLogic
{
	public UILabel nameLabel;
	
	public UITexture texIcon;
	
	public GameObject goArrow;

	public GameObject sub;

	public GameObject objlock;

	public UISlider	slider;
	
	public UILabel lblprogress;

	/// <summary>
	/// Static, so every panel shares one value; a value of 0 or less is fetched from Lua again on
	/// each enable, and once positive it is kept.
	/// </summary>
	private static int firstchapterScore = -1;
	
	public string luaFunction
	{
		set
		{
			cityBuilding.luaFunction = value;
		}
		
		get
		{
			return cityBuilding.luaFunction;
		}
		
	}
	
	private TweenAlpha alphaTweener;
	
	private WorldMapBuilding cityBuilding;

	private Vector3 lastMainWarriorPosition = Vector3.zero;
	
	void Awake()
	{
		// Builds a one-second fade to alpha 0 but keeps it disabled; FadeOut starts it and Show
		// rewinds and stops it.
		alphaTweener = TweenAlpha.Begin(this.gameObject, 1f, 0f);
		alphaTweener.enabled = false;
	}
	
	IEnumerator Start()
	{
		while (Player.mainPlayer == null)
		{
			yield return null;
		}
		
		disableIfInvisible = false;
		
		cityBuilding = hudTarget.hudPanelParam as WorldMapBuilding;
		
		if (cityBuilding == null || Player.mainPlayer == null)
		{
			Debug.LogWarning("GameUnitHudPanel's hudPanelParam must be a CityBuilding or mainPlayer or worldmapbuilding is null");
			yield break;
		}
		
		nameLabel.text = cityBuilding.buildingName;

		this.gameObject.name = "WorldMapBuildingHudPanel" + cityBuilding.idWorldMap.ToString();
	}
	
	/// <summary>
	/// OnEnable can run before Start has set cityBuilding, so this waits for Start to set it.
	/// </summary>
	IEnumerator OnEnableCoroutine()
	{
		while (hudTarget == null || cityBuilding == null)
		{
			yield return null;
		}

		if(firstchapterScore <= 0){
			firstchapterScore = (int)(double)LuaSystem.Instance().CacheCall("GetChapterScore", 0)[0];
		}

		//单独处理第一章节
		if(firstchapterScore == 0){
			// With no first-chapter score, ids 1 and above show locked and lower ids show 0% with
			// the arrow, and the rest of the method is skipped.
			if(cityBuilding.idWorldMap >= 1){				
				goArrow.SetActive(false);				
				objlock.SetActive(true);
				slider.gameObject.SetActive(false);				
			}else{
				objlock.SetActive(false);
				slider.gameObject.SetActive(true);
				slider.value = 0;
				lblprogress.text = "0%";
				
				goArrow.SetActive(true);			
			}

			yield break;
		}

		int nScore = (int)(double)LuaSystem.Instance().CacheCall("GetChapterScore", cityBuilding.idWorldMap)[0];

		LuaInterface.LuaTable tblCampaignData = TemplateLuaData.GetCampaignTemplateData(cityBuilding.idWorldMap) as LuaInterface.LuaTable;

		if(nScore > 0){

			float starTotal = 30;

			if(null != tblCampaignData)
				starTotal = (float)(double)tblCampaignData["starTotal"];

			objlock.SetActive(false);
			slider.gameObject.SetActive(true);
			// Falls back to 30 stars when the campaign table is missing; for example, 20 of 30
			// gives 0.666…, shown as "66%" because the int cast truncates.
			slider.value = (nScore/starTotal);
			
			lblprogress.text = ((int)(slider.value*100)).ToString() + "%";

		}else{
			objlock.SetActive(true);
			slider.gameObject.SetActive(false);
			
			goArrow.SetActive(false);
			
		}

		// Runs after the score branch and can override it: a newly opened chapter shows its slider
		// and arrow even with no score, unless its lvlimit is 200, which locks it again.
		bool isOpen = (bool)LuaSystem.Instance().CacheCall("IsNewlyChapter", cityBuilding.idWorldMap)[0];

		if(isOpen){

			//开放的关卡
			goArrow.SetActive(true);
			objlock.SetActive(false);
			slider.gameObject.SetActive(true);

			if(null != tblCampaignData){

				float levelLimit = (float)(double)tblCampaignData["lvlimit" ];

				if((int)levelLimit == 200){
					objlock.SetActive(true);
					goArrow.SetActive(false);
					slider.gameObject.SetActive(false);
				}

			}			
		}else{
			goArrow.SetActive(false);
		}
					
	}
	
	void OnEnable()
	{
		StartCoroutine(OnEnableCoroutine());
	}
	
	public override void Update()
	{
		base.Update();
		
		// show the panel if the world map building is in the screen at the moment
		Vector3 viewportPosition = gameCamera.WorldToViewportPoint(hudTarget.GetHudWorldPosition());
		
		if (viewportPosition.x < 1 && viewportPosition.x > 0 && viewportPosition.y < 1 && viewportPosition.y > 0)
		{
			Show();
		}
		else
		{
			Show();
		}
		
		lastMainWarriorPosition = CityWarriorController.warriorPosition;
	}
	
	private void FadeOut()
	{
		// Starts only from full alpha with the tween idle, so a fade already under way is not
		// restarted.
		if (alphaTweener.value == 1 && !alphaTweener.enabled)
		{
			alphaTweener.enabled = true;
			alphaTweener.ResetToBeginning();
			alphaTweener.PlayForward();
		}
	}
	
	private void Show()
	{
		if (alphaTweener.value != 1)
		{
			alphaTweener.enabled = false;
			alphaTweener.ResetToBeginning();
		}
	}
	
	private void ComputeArrow()
	{
		
		if (goArrow == null || !goArrow.activeSelf)
			return;
		
		Vector3 targetPos = gameCamera.WorldToScreenPoint(hudTarget.GetHudWorldPosition());
		
		// Points behind the camera project mirrored; reflecting them across the screen lets the
		// arrow still point toward the building.
		if (targetPos.z < 0)
		{
			//如果z为负数，则调整其坐标
			targetPos.x = Screen.width - targetPos.x;
			targetPos.y = Screen.height - targetPos.y;
		}
		
		Vector3 mainWorldPos = gameCamera.WorldToScreenPoint(lastMainWarriorPosition); 
		
		
		Vector3 dir = (targetPos - mainWorldPos).normalized;
		if (dir.x == 0)
			return;
		float angle = Mathf.Atan2(dir.y, dir.x);
		
		// 57.29578 turns radians into degrees, and the -90 makes a straight-up direction (90°) a
		// rotation of 0; for example, a target straight right gives angle 0 and z of -90.
		Vector3 euler = Vector3.forward * 57.29578f * angle;
		euler.z -= 90;
		goArrow.transform.localRotation = Quaternion.Euler(euler);		
	}
	
	[ContextMenu("Execute")]
	public BoxCollider AddTestCollider()
	{
		// Fits a disabled box collider to the building's collider as seen on screen. The collider
		// centre and one corner go through the game camera into viewport space, then through the
		// UI camera into this panel's space. The size is twice the centre-to-corner offset, with
		// depth set to 0.
		BoxCollider bc = NGUITools.AddMissingComponent<BoxCollider>(this.gameObject);
		BoxCollider cityBoxCollider = cityBuilding.GetComponent<BoxCollider>();
		
		if (cityBoxCollider == null)
			return null;
		
		Vector3 center = gameCamera.WorldToViewportPoint(cityBuilding.transform.TransformPoint(cityBoxCollider.center));
		
		Vector3 size = gameCamera.WorldToViewportPoint(cityBuilding.transform.TransformPoint(cityBoxCollider.center + cityBoxCollider.size * 0.5f));
		
		center = transform.InverseTransformPoint(uiCamera.ViewportToWorldPoint(center)); 
		
		size = transform.InverseTransformPoint(uiCamera.ViewportToWorldPoint(size));
		
		bc.center = new Vector3(center.x, center.y, 0);
		
		Vector3 boxSize = (size - center) *2;
		boxSize.z = 0;
		
		bc.size = boxSize;
		
		// 仅用于调试
		bc.enabled = false;
		
		return bc;
	}
}
