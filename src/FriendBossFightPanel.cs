/// <summary>
/// The friend-boss fight panel: the boss's hp and the damage dealt.
/// </summary>
public class FriendBossFightPanel : PanelLogic
{
    public static ControllerFriendBoss controller;
    public static FriendBossCreature boss;

    /// <summary>
    /// The damage dealt to the boss so far.
    /// </summary>
    public static float damageDealt
    {
        get { return controller == null || boss == null ? 0f : UnityEngine.Mathf.Max(0f, controller.bossOriginHp - boss.hp); }
    }
}
