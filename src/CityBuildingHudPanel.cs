/*
 * Drives the on-screen marker for a city building: an icon and name label from Lua template data,
 * a fade-out, and an arrow shown when the building is off screen. Start waits for a main player
 * before filling in the icon. Each Update lets the base class run first, then hides everything
 * while the camera's root object is inactive. Otherwise it picks one of three outcomes each frame:
 * show the marker, show it with an arrow rotated from the warrior's screen position toward the
 * building, or fade it out. It then stores the warrior position so the next frame can tell whether
 * the warrior moved.
 */
using System.Collections;
using UnityEngine;

public class CityBuildingHudPanel : HudPanelLogic
{
    public UITexture texIcon;
    public GameObject goArrow;
	public GameObject sub;
	public UILabel nameLabel;
    /// <summary>
    /// Created in Awake as a one-second tween toward alpha 0, and kept disabled until FadeOut
    /// starts it.
    /// </summary>
    private TweenAlpha alphaTweener;
    private float lastUpdateStateTime = 0f;
    /// <summary>
    /// Warrior position from the previous Update; both the fade decision and ComputeArrow compare
    /// against it.
    /// </summary>
    private Vector3 lastMainWarriorPosition = Vector3.zero;

    private void Awake()
    {
        this.alphaTweener = TweenAlpha.Begin(this.gameObject, 1f, 0f);
        // Disabled at once so the fade does not play as soon as the tween is created.
        this.alphaTweener.enabled = false;
    }

    private IEnumerator Start()
    {
        // Polls every frame until a main player exists; the template lookup below runs only after
        // that.
        while (Player.mainPlayer == null)
        {
            yield return null;
        }
        this.lastUpdateStateTime = Time.time;
        this.disableIfInvisible = true;
        this.staySideIfInvisible = false;
        CityBuilding building = this.hudTarget.hudPanelParam as CityBuilding;
        if (building == null || Player.mainPlayer == null)
        {
            Debug.LogWarning("GameUnitHudPanel's hudPanelParam must be a CityBuilding or mainPlayer is null");
        }
		else
		{

			// Template data keyed by the building name comes first. When there is none, only the
			// icon falls back to one chosen by building type, and the name label keeps whatever
			// text it already had.
			LuaInterface.LuaTable tbl = TemplateLuaData.GetUITextureTemplateData(building.buildingName);

			if (tbl != null) {
				this.texIcon.MainTexture = new TextureEx((string)tbl["assetPath"], null);
				this.nameLabel.text = (string)tbl["description"];
			}
			else
	        	this.texIcon.MainTexture = UIHelper.GetBuildingIcon(building.buildingType);
	        
		} 
       
    }

    private void UpdateFriendBoss()
    {
    }

    private void UpdateMailTip()
    {
    }

    private void UpdatePKTip()
    {
    }

    private void UpdateAchievement()
    {
    }

    private void RankingListTip()
    {
    }

    private void UpdateWingtowerTip()
    {
    }

    private void UpdateState()
    {
        // Limits the check to at most once per second of game time.
        if (Time.time - this.lastUpdateStateTime < 1f)
        {
            return;
        }
        CityBuilding building = this.hudTarget.hudPanelParam as CityBuilding;
        if (building == null || Player.mainPlayer == null)
        {
            Debug.LogWarning("GameUnitHudPanel's hudPanelParam must be a CityBuilding or mainPlayer is null");
            return;
        }
        this.lastUpdateStateTime = Time.time;
    }

    public override void Update()
    {
        base.Update();
        if (!this.gameCamera.transform.root.gameObject.activeSelf)
        {
            this.texIcon.gameObject.SetActive(false);
			nameLabel.gameObject.SetActive(false);
            this.goArrow.SetActive(false);
            return;
        }
        if (!this.texIcon.gameObject.activeSelf)
        {
            this.texIcon.gameObject.SetActive(true);
        }
		if (!nameLabel.gameObject.activeSelf)
		{
			nameLabel.gameObject.SetActive(true);
		}
        // Runs before this frame's visibility test, so it uses the arrow state and warrior
        // position left by the previous frame.
        this.ComputeArrow();
        Vector3 screenPoint = this.gameCamera.WorldToViewportPoint(this.hudTarget.GetHudWorldPosition());
        // The viewport spans 0 to 1 on both axes, and only a point strictly inside counts as on
        // screen. For example, (0.5, 1.2) is above the view and goes to the branches below.
        if (screenPoint.x < 1f && screenPoint.x > 0f && screenPoint.y < 1f && screenPoint.y > 0f)
        {
            this.Show();
            if (this.goArrow.activeSelf)
            {
                this.goArrow.SetActive(false);
            }
        }
        else if (CityWarriorController.warriorPosition == this.lastMainWarriorPosition)
        {
            this.FadeOut();
        }
        else
        {
            if (!this.goArrow.activeSelf)
            {
                this.goArrow.SetActive(true);
            }
            this.Show();
        }
        // Must stay last so the next frame compares against this frame's position.
        this.lastMainWarriorPosition = CityWarriorController.warriorPosition;
    }

    private void FadeOut()
    {
        // Starts the fade only from full opacity with the tween idle, so calls in later frames do
        // not restart it.
        if (this.alphaTweener.value == 1f && !this.alphaTweener.enabled)
        {
            this.alphaTweener.enabled = true;
            this.alphaTweener.ResetToBeginning();
            this.alphaTweener.PlayForward();
        }
    }

    private void Show()
    {
        // Stops any partial or finished fade and rewinds it to the tween's starting alpha.
        if (this.alphaTweener.value != 1f)
        {
            this.alphaTweener.enabled = false;
            this.alphaTweener.ResetToBeginning();
        }
    }

    private void ComputeArrow()
    {
        if (this.goArrow == null || !this.goArrow.activeSelf)
        {
            return;
        }
        Vector3 screenPoint = this.gameCamera.WorldToScreenPoint(this.hudTarget.GetHudWorldPosition());
        // A negative z means the target is behind the camera, where the projected point comes out
        // inverted. Flipping x and y about the screen size turns the arrow toward where the target
        // actually lies.
        if (screenPoint.z < 0f)
        {
            screenPoint.x = Screen.width - screenPoint.x;
            screenPoint.y = Screen.height - screenPoint.y;
        }
        Vector3 warriorScreenPoint = this.gameCamera.WorldToScreenPoint(this.lastMainWarriorPosition);
        Vector3 normalized = (screenPoint - warriorScreenPoint).normalized;
        // A direction with x exactly 0 leaves the arrow at its previous rotation.
        if (normalized.x == 0f)
        {
            return;
        }
        float angle = Mathf.Atan2(normalized.y, normalized.x);
        // Converts the Atan2 result from radians to degrees about z. Subtracting 90 makes a target
        // straight above map to zero rotation; a direction of (0.707, 0.707), which is 45 degrees,
        // gives a z rotation of -45.
        Vector3 euler = Vector3.forward * 57.29578f * angle;
        euler.z -= 90f;
        this.goArrow.transform.localRotation = Quaternion.Euler(euler);
    }
}
