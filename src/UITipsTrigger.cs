/*
 * Shows tooltips on press. A left-button press over a UI collider sends that collider
 * triggerMethod with true. The matching false follows on release: at once after a long hold, or
 * timeInterval later after a short tap. Only one collider is tracked at a time, and the static
 * accessor exposes it.
 */
using UnityEngine;

[RequireComponent(typeof(UICamera))]
public class UITipsTrigger : MonoBehaviour
{
	//触发调用的方法
	public string triggerMethod = "OnTooltip";
	//触发上方法的最少时间
	public float timeInterval = 0.2f;	

	//触发的受体
	private Collider collTouching;
	//计时器
	private float timer;

	private static UITipsTrigger Instance;
	void Awake()
	{
		Instance = this;
	}
	
	void Update()
	{
		if ( Input.GetMouseButtonDown(0) )
		{
			// A new press drops any pending delayed Cancel and closes the previous tip before
			// looking for a new one.
			CancelInvoke("Cancel");
			Cancel();
			if( (collTouching = UIRayCast()) == null ) return;
			timer = Time.realtimeSinceStartup;
			TriggerTips();
		}
		else if ( Input.GetMouseButtonUp(0) )
		{
			if( collTouching == null ) return;
			// With the 0.2 second default, a release after 0.5 seconds closes the tip now, while a
			// 0.1 second tap keeps it up 0.2 seconds longer.
			if( Time.realtimeSinceStartup - timer > timeInterval )
			{
				Cancel();
			}
			else
			{
				Invoke("Cancel", timeInterval);		
			}
		}
	}
	
	void TriggerTips()
	{
		if( collTouching == null ) return;
		// Sends nothing, and forgets the stored collider, if the collider under the pointer is a
		// different one.
		if( UIRayCast() != collTouching )
		{
			Cancel();
			return;
		}
		collTouching.gameObject.SendMessage( triggerMethod, true, SendMessageOptions.DontRequireReceiver );
	}
	
	void Cancel()
	{
		if( collTouching == null ) return;
		collTouching.gameObject.SendMessage( triggerMethod, false, SendMessageOptions.DontRequireReceiver );
		timer = 0f;
		collTouching = null;
	}
	
	Collider UIRayCast()
	{
		if( UICamera.Raycast( Input.mousePosition) )
		{
			return UICamera.lastHit.collider;
		}
		return null;
	}

	public static Collider GetTriggerCollider(){

		if (Instance != null) {
			return Instance.collTouching;
		}
		return null;
	}
}
