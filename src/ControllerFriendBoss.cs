/*
 * Runs a fight of the player's team against one boss. Start puts the main camera at its start
 * pose, queues the non-null cards of the fight team, and creates three warrior slots at the spawn
 * points and fills them. It then records the boss's HP and opens the fight panel, handing it this
 * controller and the boss. Each frame until finished, slots draw from the queue, idle living
 * warriors head for the boss, and the end is checked. Defeat comes when every slot is dead against
 * the queue, victory when the boss dies. A coroutine then disables the component after three
 * seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControllerFriendBoss : MonoBehaviour
{
    public FriendBossCreature boss;
    public Transform[] selfSpawnPoints;
    public Transform cameraStartPos;

    private Camera gameCamera;

    [HideInInspector]
    public List<WarriorCard> selfWarriorsInQueue = new List<WarriorCard>();
    [HideInInspector]
    public List<WarriorCard> selfWarriorsAll = new List<WarriorCard>();
    [HideInInspector]
    public WarriorSlot[] selfWarriors = new WarriorSlot[3];

    private bool _finished;
    public bool finished { get { return _finished; } }

    /// <summary>
    /// Boss HP read in Start after the first spawn, used as the baseline for the damage reported at
    /// the end.
    /// </summary>
    private float bossStartHp;
    public float bossOriginHp { get { return bossStartHp; } }


    void Start()
    {
        gameCamera = Camera.main;
        gameCamera.transform.position = cameraStartPos.position;
        gameCamera.transform.rotation = cameraStartPos.rotation;

        // The player's fight team, in its order, is the queue the slots draw from.
        foreach (WarriorCard card in Player.mainPlayer.GetFightTeamCard())
        {
            if (card != null)
            {
                selfWarriorsInQueue.Add(card);
                selfWarriorsAll.Add(card);
            }
        }

        // Slots must exist before TrySpawnWarriors walks them.
        InitWarriorSlots();
        TrySpawnWarriors();

        bossStartHp = boss.hp;

        UIUtility.ShowPanel("FriendBossFightPanel");

        FriendBossFightPanel.controller = this;
        FriendBossFightPanel.boss = boss;
    }



    void OnDestroy()
    {
        UIUtility.HidePanel("FriendBossFightPanel");
    }





    void InitWarriorSlots()
    {
        // Slot i takes its default pose from spawn point i. Its onSpawned hook makes each warrior
        // a friendly unit with the friend-boss spell rule and camera vibration on, and sets the
        // prologue spell when the warrior's filter has one.
        for (int i = 0; i < 3; i++)
        {
            selfWarriors[i] = new WarriorSlot()
            {
                defaultPos = selfSpawnPoints[i].position,
                defaultRotation = selfSpawnPoints[i].rotation,

                onSpawned = (warrior) =>
                {
                    warrior.GetWarriorController().ReplaceSpellCastRule<WarriorFriendBossAutoSpellRule>();

                    warrior.team = 0;
                    warrior.friendlyHpBar = true;

                    warrior.specialEffectTarget.enableCameraVibration = true;

                    SpellFilter spellFilter = warrior.spellFilter;
                    if (spellFilter != null && spellFilter.prologueSpell != null)
                    {
                        warrior.GetWarriorController().SetSpell(spellFilter.prologueSpell);
                    }
                }
            };

        }






    }



    public Warrior[] GetSelfWarriors()
    {
        // A snapshot in which an entry is null where a slot has no warrior.
        Warrior[] selfWs = new Warrior[selfWarriors.Length];
        for (int i = 0; i < selfWarriors.Length; i++)
        {
            selfWs[i] = selfWarriors[i].curWarrior;
        }

        return selfWs;
    }


    void TrySpawnWarriors()
    {
        foreach (WarriorSlot slot in selfWarriors)
        {
            slot.TrySpawnNext(selfWarriorsInQueue);
        }
    }


    void CheckFinish()
    {
        // Once finished, neither result can be reported again.
        if (_finished)
        {
            return;
        }

        // Starts true; any slot that is not dead against the queue clears it.
        bool isSelfDead = true;
        foreach (WarriorSlot slot in selfWarriors)
        {
            if (!slot.IsDeadSlot(selfWarriorsInQueue))
            {
                isSelfDead = false;
                break;
            }
        }

        if (isSelfDead)//玩家全部死亡，战斗失败
        {
            _finished = true;
            // Reported damage is the HP lost, clamped at 0: a boss that started at 5000 and now
            // has 3200 gives 1800.
            StartCoroutine(NotifyEndLevel(false, Mathf.Max(0, bossStartHp - boss.hp)));
        }

        if (boss.isDead)//Boss 死亡，玩家胜利
        {
            // Living warriors are interrupted, stopped and given their own position as
            // destination, so they stay where they are.
            foreach (WarriorSlot slot in selfWarriors)
            {
                if (slot.curWarrior != null && !slot.curWarrior.isDead)
                {
                    slot.curWarrior.InterruptCurrentSpell();
                    slot.curWarrior.Stop();
                    slot.curWarrior.GetWarriorController().SetDestPoint(slot.curWarrior.transform.position);
                }
            }

            _finished = true;
            // A win reports the boss's full starting HP as damage.
            StartCoroutine(NotifyEndLevel(true, bossStartHp));
        }
    }

    IEnumerator NotifyEndLevel(bool win, float totalDamage)
    {
        // Whether won or lost, the component stays enabled for three seconds and then disables
        // itself.
        yield return new WaitForSeconds(3.0f);

        enabled = false;
    }




    #region AI
    void UpdateTargets()
    {
        foreach (WarriorSlot slot in selfWarriors)
        {
            // Warriors mid-spell are skipped; the rest get the boss's current position as their
            // destination, refreshed every frame.
            if (slot.curWarrior != null && !slot.curWarrior.isDead && !slot.curWarrior.isSpellProcessing)
            {
                slot.curWarrior.GetWarriorController().SetDestPoint(boss.transform.position); 
            }
        }
    }
    #endregion


    void Update()
    {
        if (finished)
        {
            return;
        }

        // Slots refill before targets are set, so a newly spawned warrior is steered in the same
        // frame.
        TrySpawnWarriors();
        UpdateTargets();
        CheckFinish();
    }

}
