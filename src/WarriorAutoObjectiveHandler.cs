/*
 * Plays a Warrior automatically. Every 0.2 s, while nothing pauses it and auto objective is on, it
 * keeps a target, picks a spell through the controller's rule, runs to the target when out of
 * range and casts otherwise. Joystick input drops the current target. OnHostileSpell records which
 * enemy attacked last, and OnStopAI and OnResumeAI toggle the pause flag checked in Update.
 */
using UnityEngine;
using System;

public class WarriorAutoObjectiveHandler : MonoBehaviour {

	private bool _pause = false;
	public bool pause {
		get{return _pause;}
		set{_pause = value;}
	}

	protected WarriorController warriorController;
	protected Warrior gameunit;
	private float updateTimer = 0f;

	public float lastGetDmgTime = 0f;
	/// <summary>
	/// Holds the attacker as the delegate returned by MakeSafeRef, read back through
	/// lastGetDmgFrom; null when no attacker is recorded.
	/// </summary>
	private Func<GameUnit> lastGetDmgFromGetter = null;
	public GameUnit lastGetDmgFrom{
		get{
			if (lastGetDmgFromGetter == null) return null;
			else return lastGetDmgFromGetter();
		}
		set{
			if(value != null) lastGetDmgFromGetter = value.MakeSafeRef();
			else lastGetDmgFromGetter = null;
		}
	}

	public float autoAttackRadius = 4f;
	private GameUnit autoTarget = null;

    private CTimer tCheckMoveForward = new CTimer();
    private int spellIndexOld = -1;
    private int spellIndex = -1;

    /// <summary>
    /// Disables the component when either WarriorController or Warrior is missing, so Update never
    /// runs without them.
    /// </summary>
    void Awake()
    {
        warriorController = gameObject.GetComponent<WarriorController>();
        if (warriorController == null)
        {
            this.enabled = false;
            return;
        }

        gameunit = gameObject.GetComponent<Warrior>();
        if (gameunit == null)
        {
            this.enabled = false;
            return;
        }
    }

    void Update()
    {
        if (warriorController.pause)
            return;

        if (FightMgr.pause)
            return;

        if (FightMgr.IsGameOver)
            return;

        if (!FightMgr.autoObjectiveWorking)
            return;

        if (gameunit.IsFloating())
            return;

        if (this.pause)
            return;

        if (KofJoystickEvent.IsWorking())
        {
            autoTarget = null;
            return;
        }

        // Throttles decisions to one every 0.2 s; at 60 fps that is roughly every 12th frame.
        updateTimer -= Time.deltaTime;
        if (updateTimer > 0)
        {
            return;
        }
        updateTimer = 0.2f;

        if (autoTarget == null)
        {
            // The filter keeps creatures whose rank is neither boss nor elite, rejects
            // machine-operated units and keeps any other unit.
            autoTarget = gameunit.FindNearestEnemyWithFilter(100f, (u) => 
            {
                if (u is Creature)
                {
                    Creature c = (Creature)u;

                    if (c.templateData.rank != (int)EnemyConfig.Fuben_RANKTYPE.FUBEN_RANKTYPE_BOSS && c.templateData.rank != (int)EnemyConfig.Fuben_RANKTYPE.FUBEN_RANKTYPE_ELITE)
                        return true;

                    return false;
                }
                else if (u is MachineOperatedUnit)
                    return false;

                return true;
            });
        }

        if (autoTarget == null)
        {
            // 宙斯放完所有技能之后，会卡住不动。兼容性考虑，只对x_only以及继承LevelGoScript的关卡生效
            if (GameMode.IsXOnly() && LevelSelector.CurLevelScript is LevelGoScript)
            {
                // With no target, a unit that has stood still for 0.5 s and is not casting runs
                // toward a point 1000 units along +x. The timer is then cleared so the next stop
                // starts a new wait.
                if (gameunit.IsStop())
                {
                    if (!tCheckMoveForward.IsActive())
                    {
                        tCheckMoveForward.StartUp(0.5f);
                    }

                    if (tCheckMoveForward.IsActive() && tCheckMoveForward.IsTimeOut())
                    {
                        if (!gameunit.isSpellProcessing)
                        {
                            Vector3 forwardPoint = gameunit.transform.position;
                            forwardPoint.x += 1000;
                            gameunit.RunTo(forwardPoint, 0.8f, false);
                            tCheckMoveForward.Clear();
                        }
                    }
                }
            }
            return;
        }

        if (autoTarget.isDead)
        {
            autoTarget = null;
            return;
        }
        // A target whose team is -1 is dropped, and a new search runs on a later update.
        if (autoTarget.team == -1)
        {
            autoTarget = null;
            return;
        }

        // spellIndex persists across updates. It is chosen once while no spell runs and kept while
        // the unit walks into range.
        if (spellIndex < 0)
        {
            if (gameunit.isSpellProcessing)
            {
                return;
            }
            spellIndex = warriorController.GetSpellCastRule.SelectAutoSpell(gameunit);
        }

        if (spellIndex >= 0)
        {
            if (gameunit.isSpellProcessing)
            {
                return;
            }
            if (!gameunit.IsTargetInSpellRange(spellIndex, autoTarget))
            {
                //比较危险，可能会移动到npc或者boss头顶上。
                //类似saber定身的敌人，还是需要运行技能码
                gameunit.RunTo(autoTarget.transform.position, 0.3f, false);
            }
            else
            {
                if (gameunit.Spell(spellIndex) != null && gameunit.Spell(spellIndex).cdRemain > 0)
                {
                    // Clears the choice so the next update asks the rule again.
                    spellIndex = -1; //最少等一帧。
                    return;
                }

                gameunit.InterruptCurrentSpell();

                // When Cast fails, spellIndex is kept and the cast is retried on the next update.
                if (!gameunit.Cast(spellIndex, autoTarget))
                {
                    return;
                }

                if (gameunit.Spell(spellIndex).isUltimateSpell && GameMode.IsHeroJoinSeq)
                    FightMgr.Instance.SetUltimateSpellsCCD(5.0f);

                warriorController.GetSpellCastRule.OnAutoSpellFire(gameunit);

                spellIndexOld = spellIndex;
                spellIndex = -1;
            }
        }
    }

    /// <summary>
    /// Keeps the current attacker unless none is recorded, it is dead, or more than 2 s have passed
    /// since it last hit. If A hits at 10 and B at 11, A stays; if B hits at 12.5, B replaces A.
    /// Hits from units that are not valid enemies are ignored.
    /// </summary>
    private void OnHostileSpell(GameUnit source)
    {
        if (!GameUnit.IsValidEnemy(gameunit, source))
            return;

        if (lastGetDmgFrom == null || lastGetDmgFrom.isDead || Time.time - lastGetDmgTime > 2f)
        {
            lastGetDmgFrom = source;
        }
        // Only hits from the recorded attacker refresh the timer.
        if (source == lastGetDmgFrom)
        {
            lastGetDmgTime = Time.time;
        }
    }

    public void OnStopAI()
    {
        this.pause = true;
    }

    public void OnResumeAI()
    {
        this.pause = false;
    }
}
