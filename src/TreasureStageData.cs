/*
 * Holds one treasure stage's type, challenge counter, cooldown, use time and team ids.
 */
using System.Collections.Generic;

public class TreasureStageData
{
	public int stageType;

	public IncrField challengeCount = new IncrField();

	public CooldownField challengeCD = new CooldownField();

	public int useTime;
	
	public List<int> team = new List<int>();
}
