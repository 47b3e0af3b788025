/// <summary>
/// The captain a ship card carries.
/// </summary>
public class CaptainCard
{
}
