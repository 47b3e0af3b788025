/// <summary>
/// One player's state in a world battle, with position stored as whole-number coordinates.
/// </summary>
public class WorldBattleInfo
{
	//用户Id
	public long userId;
	//名称
	public string userName;
	//等级
	public ushort userLev;
	//vip等级
	public ushort userVip;
	//当前血量
	public long userHp;
	//最大血量
	public long userMaxHp;
	//位置x
	public int posX;
	//位置y
	public int posY;
	//位置z
	public int posZ;
	//阵营
	public int camp;
	//当前晶矿数
	public int crystal;
}
