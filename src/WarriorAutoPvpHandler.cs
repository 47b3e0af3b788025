/*
 * Drives an arena warrior's automatic fighting every frame. It does nothing while the warrior is
 * dead, the fight is paused, a spell is in progress, the target is missing or dead, or the
 * joystick is steering the local player's warrior. Otherwise it asks the controller's cast rule
 * which spell to use. If the target is within that spell's range, the warrior stops and casts; if
 * not, it runs toward the target.
 */
using UnityEngine;

/// <summary>
/// An arena warrior's fight: it goes for its target and casts at it in range.
/// </summary>
public class WarriorAutoPvpHandler : MonoBehaviour
{
    public GameUnit target;
    private Warrior warrior;

    void Awake()
    {
        warrior = GetComponent<Warrior>();
    }

    void Update()
    {
        if (warrior == null || warrior.isDead || FightMgr.pause || warrior.isSpellProcessing || target == null || target.isDead)
        {
            return;
        }
        // The joystick check applies only to the player's own warrior, so manual input overrides
        // automatic play for that warrior alone.
        if (warrior.IsSelf() && KofJoystickEvent.IsWorking())
        {
            return;
        }
        WarriorController controller = warrior.GetWarriorController();
        int spellIndex = controller.GetSpellCastRule.SelectAutoSpell(warrior);
        // A negative index means the rule offers no spell this frame, so the warrior neither moves
        // nor casts.
        if (spellIndex < 0)
        {
            return;
        }
        if (warrior.IsTargetInSpellRange(spellIndex, target))
        {
            // Stopping first ends any run in progress before the cast begins.
            warrior.Stop();
            if (warrior.Cast(spellIndex, target))
            {
                // The rule is notified only when Cast reports success, so a failed cast does not
                // count as fired.
                controller.GetSpellCastRule.OnAutoSpellFire(warrior);
            }
        }
        else
        {
            warrior.RunTo(target.transform.position);
        }
    }
}
