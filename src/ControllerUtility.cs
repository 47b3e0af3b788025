using UnityEngine;

/// <summary>
/// Touch control of a warrior.
/// </summary>
public static class ControllerUtility
{
    /// <summary>
    /// The touch-control state a controller keeps between frames.
    /// </summary>
    /// <summary>
    /// The target marked for the warrior: the marked one while it lives, else the nearest enemy in
    /// reach of the warrior's first spell.
    /// </summary>
    public static GameUnit UpdateTargetMarking(Warrior warrior, GameUnit marked)
    {
        if (warrior == null || warrior.isDead)
        {
            return null;
        }
        if (GameUnit.IsValidEnemy(warrior, marked))
        {
            return marked;
        }
        NormalSpellBase spell = warrior.Spell(0);
        return warrior.FindNearestEnemy(spell != null ? spell.spellRantrge : 10f);
    }

    public struct WarriorControlState
    {
        /// <summary>A touch began on the scene and has not been released.</summary>
        public bool pressed;
    }

    /// <summary>
    /// A tap on the scene (press and release, not while the joystick is dragged) sends the warrior
    /// walking to the tapped point of the ground at the warrior's height.
    /// </summary>
    public static void UpdateWarriorControl(Camera camera, Warrior warrior, ref WarriorControlState state)
    {
        if (camera == null || warrior == null || KofJoystickEvent.IsWorking())
        {
            state.pressed = false;
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            state.pressed = true;
        }
        if (!Input.GetMouseButtonUp(0) || !state.pressed)
        {
            return;
        }
        state.pressed = false;

        Ray ray = camera.ScreenPointToRay(Input.mousePosition);
        float height = warrior.transform.position.y;
        if (Mathf.Abs(ray.direction.y) < 1E-5f)
        {
            return;
        }
        float distance = (height - ray.origin.y) / ray.direction.y;
        if (distance <= 0f)
        {
            return;
        }
        warrior.RunTo(ray.GetPoint(distance));
    }
}
