/*
 * Shows a ship's hull HP bar, its sailor-life bar and its captain's name. Start resolves the Ship
 * from the HUD target, falling back to a Ship component on the target. It then sets side-based bar
 * colors and subscribes to the ship's damage and sailor events. After that the bars change only
 * when those events fire, and OnDestroy unsubscribes.
 */
using UnityEngine;

public class NormalShipHudPanel : HudPanelLogic
{
	public UISlider shipHpPercSlider;

	public UISlider sailorHpPercSlider;
	
	public UISprite sprJob;
	
	public UILabel lblName;
	
	public Color friendlyHpColor = new Color(112f/255, 249f/255, 0);
	
	public Color enemyHpColor = new Color(255f/255, 80f/255, 20f/255);
	
	public Color friendlySailorColor = new Color(250f/255, 249f/255, 5f/255);
	
	public Color enemySailorColor = new Color(250f/255, 249f/255, 5f/255);
	
	private Ship ship;
	
	void Awake()
	{
	}
	
	void Start()
	{
		ship = hudTarget.gameunit as Ship;
		
		if ( null == ship )
		{
			// Stores the found component back on the target, so its gameunit field holds the ship
			// from then on.
			hudTarget.gameunit = hudTarget.GetComponent<Ship>();
			ship = hudTarget.gameunit as Ship;
		}
		
		if (ship == null)
		{
			Debug.LogWarning("NormalShipHudPanel's ship is null");
			return;
		}
		
		// Handlers are added here and removed when the panel is destroyed.
		ship.onGetDamage += OnCaptainHpChange;
		ship.onSailorHpChange += OnSailorHpChange;
		
		if (ship.friendlyHpBar)
		{
			if ( null != shipHpPercSlider )
				shipHpPercSlider.foregroundWidget.color = friendlyHpColor;
			if ( null != sailorHpPercSlider )
				sailorHpPercSlider.foregroundWidget.color = friendlySailorColor;
		}
		else
		{
			if ( null != shipHpPercSlider )
				shipHpPercSlider.foregroundWidget.color = enemyHpColor;
			if ( null != sailorHpPercSlider )
				sailorHpPercSlider.foregroundWidget.color = enemySailorColor;
		}
		
		if ( null != lblName && null != ship.captain )
		{
			lblName.text = ship.captain.captainName;
		}
	}
	
	void OnDestroy()
	{
		if (ship != null)
		{
			ship.onGetDamage -= OnCaptainHpChange;
			ship.onSailorHpChange -= OnSailorHpChange;
		}
	}
	
	public void OnCaptainHpChange(GetDamageEventParam param)
	{
		if ( null != shipHpPercSlider && null != ship )
		{
            // Reads HP from the ship, not from the event parameter; Start does not call this, so
            // the bar keeps its initial value until the first damage event.
            shipHpPercSlider.value = ship.hp / ship.maxHp;
		}
	}
	
	public void OnSailorHpChange() 
	{
		if ( null != sailorHpPercSlider && null != ship )
		{
            sailorHpPercSlider.value = ship.curSailorLife / ship.maxSailorLife;
		}
	}
}
