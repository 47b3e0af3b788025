/*
 * Declares a string-keyed spell text record with a zh_CN field, and an empty TemplateDict subclass
 * for it.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class SpellLocalizationTemplate : ITemplate<string>
{
	public string key = string.Empty;
	public string zh_CN = string.Empty;
	public void Init()
	{

	}
	public string GetKey()
	{
		return key;
	}
}

public class SpellLocalizationTemplateData : TemplateDict<string, SpellLocalizationTemplate>
{

}
