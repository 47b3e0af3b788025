/// <summary>
/// The fighting player a ship card is mounted on.
/// </summary>
public class FightShipPlayer
{
}
