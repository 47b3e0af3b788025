/// <summary>
/// The script of a run-forward level: the hero on auto keeps going along +x when nothing is left
/// to fight.
/// </summary>
public class LevelGoScript : LevelScript
{
}
