/*
 * Turns touch-joystick events into movement for whichever actor is bound: a warrior, a ship or a
 * relic captain. One instance registers itself as a static singleton in Awake, survives scene
 * loads and starts hidden. Static helpers decide visibility from loading, open panels, scene and
 * two hide flags, and OnWarriorLoaded binds a new warrior and reapplies those rules. While
 * enabled, the instance listens to the joystick's static start, move and end events. Move events
 * rotate the stick axis by yAngle into a ground-plane direction, drop small deflections, scale the
 * rest and forward it, and the end event stops every bound actor.
 */
using UnityEngine;
using System.Collections;

public class KofJoystickEvent : MonoBehaviour
{
	//move
	private CTimer mTimer = new CTimer();
	public Warrior activeWarrior;

	//rotate
	public WorldShip ship;
	public RelicCaptain relicCaptain;

	/// <summary>
	/// True from stick start until stick end; the hide setters and OnWarriorLoaded also clear it,
	/// and IsWorking and DelayStop read it.
	/// </summary>
	bool IsStart = false;

	public static bool IsEnableControl = true;

	EasyJoystick joyStick;

	public static KofJoystickEvent Instance
	{
		get;
		protected set;
	}

	/// <summary>
	/// Raw stick axis from the latest move event, exposed by Dir(); the sea-camera branch
	/// overwrites its x, and it is zeroed when the drag ends.
	/// </summary>
	Vector2 CurMoveDirection = Vector2.zero;


    /// <summary>
    /// Rotated direction before dead-zone and scaling, exposed by VelocityDir; only the warrior
    /// path sets it.
    /// </summary>
    Vector3 curVelocity = Vector3.zero;
    /// <summary>
    /// Last scaled direction sent, so a repeated direction is resent only on timer ticks.
    /// </summary>
    Vector3 vOldDir = Vector3.zero;

    /// <summary>
    /// Camera yaw in degrees; the axis is rotated by -yAngle, so with yAngle 90 an axis of (0,1)
    /// gives x = -1*sin(-90°) = 1, z = 1*cos(-90°) = 0, moving along +X.
    /// </summary>
    public float yAngle = 0f;

	void Awake()
	{
		Instance = this;
		// Expects the EasyJoystick on the first child; the object is then hidden, so event
		// subscription in OnEnable waits until SetVisible shows it.
		joyStick = transform.GetChild (0).GetComponent<EasyJoystick> ();
		this.gameObject.SetActive (false);

		DontDestroyOnLoad (this);
		mTimer.StartUp(0.08f);

    }

	static bool _isForceHide = false;
	static bool _isActionHide = false;

    static public bool isForceHide
	{
		get{
			return _isForceHide;
		}
		set{
			_isForceHide = value;

            // Hiding cancels the current drag so IsWorking turns false; clearing the flag leaves
            // IsStart as it is. Instance must exist when this is set to true.
            if (_isForceHide)
            {
                Instance.IsStart = false;
            }
		}

	}

    static public bool isActionHide
    {
        get
        {
            return _isActionHide;
        }
        set
        {
            _isActionHide = value;

            if (_isActionHide)
            {
                Instance.IsStart = false;
            }
        }

    }

	/// <summary>
	/// Checks run in order and any failure hides the stick. In the city, more than one open panel
	/// or being in HOME or REP hides it; elsewhere any open panel hides it, with or without a world
	/// boss.
	/// </summary>
	static public bool IsCanShow()
	{
		if(Instance == null || Instance.activeWarrior == null)
		{
			return false;
		}

		if (LoadingPanel.isLoading)
		{
			return false;
		}

		if(isForceHide == true)
		{
			return false;
		}

        if (isActionHide)
        {
            return false;
        }

        if (Scene.entry == Scene.CITY_ID)
        {
            if (PanelStack.Count > 1)
            {
                return false;
            }

            if(LevelCityMgr.inwhere == LEVEL_CITY.HOME ||
               LevelCityMgr.inwhere == LEVEL_CITY.REP)
            {
                return false;
            }
        }
        else
        {
			if(LevelWorldBoss.current != null)
			{
				if(PanelStack.Count >= 1)
				{
					return false;
				}
			}
			else
			{
	            if (PanelStack.Count >= 1)
	            {
	                return false;
	            }
			}
        }

		return true;
	}

	static public bool IsShow()
	{
		if (Instance == null)
		{
			return false;
		}

		return Instance.gameObject.activeSelf;
	}

	static public void SetVisible(bool bShow)
	{
		if (Instance == null)
		{
			return;
		}

		// For the HANGHAI game type in these two scene entries the stick is shown whatever bShow
		// says, even before a warrior is bound.
		if (GameConfig.Instance != null && GameConfig.Instance.gameType == GameConfig.GameType.HANGHAI)
		{
			if(Scene.entry == 900003 || Scene.entry == 900005) 
			{
				Instance.gameObject.SetActive(true);
				return ;
			}
		}

		if (Instance.activeWarrior == null)
		{
			return;
		}
		
		// Only acts on a change, so ResetPosition runs just when going from hidden to shown.
		if(Instance.gameObject.activeSelf != bShow)
		{
			Instance.gameObject.SetActive(bShow);
			if(bShow && Instance.joyStick)
			{
				Instance.joyStick.ResetPosition();
			}
		}
	}

	static public void OnWarriorLoaded(Warrior MainRole)
	{
		if (Instance == null)
		{
			return;
		}
			
		if (Instance != null && MainRole != null)
		{			
			// The city uses a user-defined touch area and every other scene the Battle area.
			if(Scene.entry == Scene.CITY_ID)
			{
				Instance.joyStick.area = EasyJoystick.DynamicArea.UserDefined;
			}
			else
			{
				Instance.joyStick.area = EasyJoystick.DynamicArea.Battle;
			}

            Instance.activeWarrior = MainRole;
            Instance.IsStart = false;
            // Going through the property also clears IsStart.
            isActionHide = false;

            Instance.joyStick.OnSceneLoaded();
            // The stick shows for the new warrior as far as its rules allow.
            SetVisible(IsCanShow());
		}
        else
        {
			// A null warrior hides the stick but leaves the previous activeWarrior assigned.
			Instance.gameObject.SetActive (false);
        }
	}

	static public bool IsWorking()
	{
		if (Instance != null)
		{
			// True only while a drag is active and the stick is visible.
			return  Instance.IsStart && IsShow();
		}
		return false;
	}

    static public Vector2 Dir()
	{
		if (Instance != null)
		{
			return Instance.CurMoveDirection;
		}

		return Vector2.zero;
	}

    static public Vector3 VelocityDir()
    {
        if (Instance != null)
        {
            return Instance.curVelocity;
        }

        return Vector3.zero;
    }

	static public bool IsEnable()
	{
		if (Instance != null)
		{
			return Instance.enabled;
		}

		return false;
	}

	/// <summary>
	/// Subscriptions follow the enabled state; removing a handler that is not attached does
	/// nothing, so the repeat in OnDestroy is harmless.
	/// </summary>
	void OnEnable()
	{
		EasyJoystick.On_JoystickStart += On_JoystickStart;

		EasyJoystick.On_JoystickMove += On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable () 
	{
		EasyJoystick.On_JoystickStart -= On_JoystickStart;
		
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
	}
    
	void OnDestroy()
	{
		EasyJoystick.On_JoystickStart -= On_JoystickStart;
		
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
	}

	void On_JoystickStart(MovingJoystick move)
	{
		IsStart = true;
		if (move.joystickName == "Move_Turn_Joystick")
		{
           
		}
	}

	
    /// <summary>
    /// After 0.1 seconds, stops all bound actors only if no new drag has started in the meantime.
    /// </summary>
    IEnumerator DelayStop()
    {
        yield return new WaitForSeconds(0.1f);
        if (!IsStart)
        {
            if (ship != null)
            {
                ship.StopMove();
            }

            if (relicCaptain != null)
            {
                relicCaptain.StopMove();
            }

            if (activeWarrior != null)
            {
                activeWarrior.GetWarriorController().StopRun();
            }
        }

    }

    void On_JoystickMoveEnd(MovingJoystick move)
	{
		// IsStart and the direction reset for any stick, but actors stop only for the move stick.
		IsStart = false;
		
		CurMoveDirection = Vector2.zero;
		
		if (move.joystickName == "Move_Turn_Joystick")
		{
			if(activeWarrior != null)
			{
				activeWarrior.GetWarriorController().StopRun();
			}

			if (ship != null)
			{				
				ship.StopMove();
			}

			if (relicCaptain != null)
			{
				relicCaptain.StopMove();
			}

		}
	}
	
	/// <summary>
	/// 船长对应的遥感事件.
	/// </summary>
	/// <param name="move">Move.</param>
	void On_CaptainJoystickMove(MovingJoystick move)
	{
		if (move.joystickName == "Move_Turn_Joystick")
		{
			CurMoveDirection = move.joystickAxis;
			
			// The direction is stored before this check, so Dir() still follows the stick while
			// control is disabled.
			if(IsEnableControl == false)
			{
				return;
			}
			
			Vector3 vNewDir = new Vector3(move.joystickAxis.x, 0, move.joystickAxis.y);
			
			vNewDir.x = move.joystickAxis.x * Mathf.Cos(-yAngle * Mathf.Deg2Rad) - move.joystickAxis.y * Mathf.Sin(-yAngle * Mathf.Deg2Rad);
			vNewDir.z = move.joystickAxis.x * Mathf.Sin(-yAngle * Mathf.Deg2Rad) + move.joystickAxis.y * Mathf.Cos(-yAngle * Mathf.Deg2Rad);

			// Dead zone: rotated deflections shorter than 0.2 are ignored.
			if (vNewDir.magnitude < 0.2f)
			{
                return;
            }

            // Short deflections are scaled by 18 and long ones by 6, so length 0.4 becomes 7.2
            // while 0.6 becomes 3.6.
            if (vNewDir.magnitude < 0.5f)
            {
                vNewDir *= 18;
            }
            else
            {
                vNewDir *= 6;
            }

            // A changed direction is sent at once and restarts the timer; an identical one is
            // resent only when mTimer reports its next tick.
            if (vNewDir != vOldDir)
            {
                if (ship != null)
                {
                    ship.MoveTo(vNewDir);
                }

                if (relicCaptain != null)
                {
                    relicCaptain.MoveTo(vNewDir);
                }

                vOldDir = vNewDir;
                mTimer.StartUp(0.5f);
            }
			else if (mTimer.IsActive() && mTimer.ToNextTime())
			{
                if (ship != null)
                {
                    ship.MoveTo(vNewDir);
                }

                if (relicCaptain != null)
                {
                    relicCaptain.MoveTo(vNewDir);
                }	
			}

		}
	}
			
	void On_JoystickMove (MovingJoystick move)
	{
        // These two scene entries route every move to the captain handler, even with no warrior
        // bound.
        if (Scene.entry == 900003 || Scene.entry == 900005)
        {
            On_CaptainJoystickMove(move);
            return;
        }

        if (activeWarrior == null)
		{
			return;
		}

		if (move.joystickName == "Move_Turn_Joystick")
		{
			CurMoveDirection = move.joystickAxis;
			
			Vector3 vNewDir = new Vector3(move.joystickAxis.x,0,move.joystickAxis.y);

            vNewDir.x = move.joystickAxis.x * Mathf.Cos(-yAngle * Mathf.Deg2Rad) - move.joystickAxis.y * Mathf.Sin(-yAngle * Mathf.Deg2Rad);
            vNewDir.z = move.joystickAxis.x * Mathf.Sin(-yAngle * Mathf.Deg2Rad) + move.joystickAxis.y * Mathf.Cos(-yAngle * Mathf.Deg2Rad);


			// Set before the pause and spell checks, so VelocityDir stays current even when
			// movement is blocked.
			curVelocity = vNewDir;

            // Outside the city a paused fight drops input, and while a spell is processing the
            // stick may only turn or move the warrior inside the spell's timer windows, then
            // always returns.
            if (!Scene.IsInCity())
			{
                if (FightMgr.pause)
                {
                    return;
                }

                //技能处理中的做一些特殊处理
                if (activeWarrior.isSpellProcessing)
				{
					//hero is op /guan crow / dragon can face to
					if(activeWarrior.curNormalSpells != null && activeWarrior.timerJustFace.IsActive() && (! activeWarrior.timerJustFace.IsTimeOut()))
					{
						if (curVelocity.magnitude < 0.2f)
						{
							return;
						}
						//exception : rotate facing when spell-casting.
						activeWarrior.GetWarriorController().FaceTo(curVelocity);
					}

					//blue hero brotherkind can just move before release spell
					if(activeWarrior.curNormalSpells != null && activeWarrior.timerJustMove.IsActive() && (! activeWarrior.timerJustMove.IsTimeOut()))
					{
						if (curVelocity.magnitude < 0.2f)
						{
							return;
						}
						activeWarrior.GetWarriorController().MoveTo(curVelocity);
					}

					return;
				}
            }

            // Checked after the spell handling, so turning within spell windows still works with
            // control disabled.
            if (IsEnableControl == false)
            {
                return;
            }

            // With the sea camera, pulling the stick backward (y ≤ 0) is ignored. Small x is
            // zeroed; otherwise x becomes |y| times the clamped x/y ratio, and the result is
            // rescaled to the original stick length. Example: axis (0.6,0.8) with a clamp range of
            // 0.2 to 0.5 gives ratio 0.5, then (0.4,0.8), rescaled to length 1 as (0.447,0.894).
            if (LevelSeaScript.Instance != null && LevelSeaScript.Instance.cameraController != null)
            {
                if (CurMoveDirection.y <= 0)
                {
                    return;
                }
                else
                {
                    float stickLength = CurMoveDirection.magnitude;
                    if (Mathf.Abs(CurMoveDirection.x) >= LevelSeaScript.Instance.rotateXStartMin)
                    {
                        float fSpeed = Mathf.Abs(CurMoveDirection.x / CurMoveDirection.y);
                        fSpeed = Mathf.Clamp(fSpeed, LevelSeaScript.Instance.rotateXSpeedMin, LevelSeaScript.Instance.rotateXSpeedMax);
                        CurMoveDirection.x = Mathf.Abs(CurMoveDirection.y) * (CurMoveDirection.x > 0 ? fSpeed : -fSpeed);
                    }
                    else
                    {
                        CurMoveDirection.x = 0f;
                    }

                    if (CurMoveDirection.magnitude > 0)
                    {
                        CurMoveDirection = CurMoveDirection * (stickLength / CurMoveDirection.magnitude);
                    }

                    vNewDir.x = CurMoveDirection.x * Mathf.Cos(-yAngle * Mathf.Deg2Rad) - CurMoveDirection.y * Mathf.Sin(-yAngle * Mathf.Deg2Rad);
                    vNewDir.z = CurMoveDirection.x * Mathf.Sin(-yAngle * Mathf.Deg2Rad) + CurMoveDirection.y * Mathf.Cos(-yAngle * Mathf.Deg2Rad);
                }
            }
            else
            {               
                vNewDir.x = move.joystickAxis.x * Mathf.Cos(-yAngle * Mathf.Deg2Rad) - move.joystickAxis.y * Mathf.Sin(-yAngle * Mathf.Deg2Rad);
                vNewDir.z = move.joystickAxis.x * Mathf.Sin(-yAngle * Mathf.Deg2Rad) + move.joystickAxis.y * Mathf.Cos(-yAngle * Mathf.Deg2Rad);
            }

            // Same dead zone, scaling and throttled resend as the captain path, sent to the
            // warrior controller instead.
            if (vNewDir.magnitude < 0.2f)
            {
                return;
            }

            if (vNewDir.magnitude < 0.5f)
            {
                vNewDir *= 18;
            }
            else
            {
                vNewDir *= 6;
            }

            if (vNewDir != vOldDir)
			{
                activeWarrior.GetWarriorController().RunAtDirByJoystick(vNewDir);
				vOldDir = vNewDir;
				mTimer.StartUp(0.5f);
			}
			else if(mTimer.IsActive() && mTimer.ToNextTime())
			{
				activeWarrior.GetWarriorController().RunAtDirByJoystick(vNewDir);
			}
		}
	}

    /// <summary>
    /// Forwards to the joystick when it was found in Awake.
    /// </summary>
    public void DisableOnce()
    {
        if (joyStick != null)
        {
            joyStick.DisableOnce();
        }
    }
}
