/// <summary>
/// The namespace of the world battle's protocol messages. WorldBattleMime names it; none of its
/// messages are sent from the code built here.
/// </summary>
namespace Proto
{
}
