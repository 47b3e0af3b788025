/*
 * Tracks warriors crossing a safe-zone trigger. It sets the warrior's in-zone flag in a PK battle.
 * For the active warrior it also turns skills off inside the zone and back on with a message when
 * leaving.
 */
using UnityEngine;

public class SafeZoneTrap : Doodad
{
    private string leaveText = string.Empty;

    public override void Awake()
    {
        base.Awake();
        // The leave message is read from Lua once in Awake and reused on every exit.
        this.leaveText = TemplateLuaData.GetMessageFromLua("LeaveSafeZone");
    }

    public override void OnEnter(GameObject other)
    {
        this.OnTriggerSafeZone(other, true);
    }

    public override void OnExit(GameObject other)
    {
        this.OnTriggerSafeZone(other, false);
    }

    public void OnTriggerSafeZone(GameObject other, bool isEnter)
    {
        if (other == null)
        {
            return;
        }
        Warrior warrior = other.GetComponent<Warrior>();
        if (warrior == null)
        {
            return;
        }
        // The flag is written only while a PK battle controller exists and the warrior's card
        // chain down to its world battle card is present.
        if (ControllerPKBattle.Instance != null && warrior.warriorCard != null && warrior.warriorCard.player != null && warrior.warriorCard.player.worldBattleCard != null)
        {
            warrior.warriorCard.player.worldBattleCard.isInSafeZone = isEnter;
        }
        // Skill and message changes apply only to the warrior whose pid matches the active
        // warrior's.
        if (FightMgr.Instance.activeWarrior == null || warrior.pid != FightMgr.Instance.activeWarrior.pid)
        {
            return;
        }
        if (PveFightBottomPanel.instance != null)
        {
            PveFightBottomPanel.instance.SetSkillEnable(!isEnter);
        }
        if (!isEnter)
        {
            MessageBoxPanel.ShowMessage(this.leaveText, 1f);
        }
    }
}
