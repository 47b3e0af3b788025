/*
 * Declares a fight record keyed by entry that holds fightdata as raw text, with an empty
 * TemplateDict subclass.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class WarriorCardFightTemplate : ITemplate<int>
{
	public int entry;
	public string fightdata = string.Empty;
	public void Init()
	{
		
	}
	public int GetKey()
	{
		return entry;
	}
}

public class WarriorCardFightTemplateData : TemplateDict<int, WarriorCardFightTemplate>
{

}
