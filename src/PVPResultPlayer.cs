/*
 * Fills a PVP result row with a player's icon, nickname and level, and the total fight power
 * returned by calculateFightPowerTotal at call time.
 */
using UnityEngine;

public class PVPResultPlayer : MonoBehaviour
{
	public UITexture headIcon;
	
	public UILabel nameLabel;
	
	public UILabel levelLabel;
	
	public UILabel powerLabel;
	
	public void FlushResultPlayer(Player player)
	{
		headIcon.MainTexture = player.GetIcon();
		nameLabel.text = player.nickname;
		levelLabel.text = player.level.ToString();
		powerLabel.text = player.calculateFightPowerTotal().ToString();
	}
}
