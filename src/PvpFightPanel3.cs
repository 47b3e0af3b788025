/// <summary>
/// The arena fight panel: the time left and both teams' hp.
/// </summary>
public class PvpFightPanel3 : PanelLogic
{
    public static ControllerPvP4 controller;
}
