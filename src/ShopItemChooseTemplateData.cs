/*
 * Declares a shop choice record keyed by entry, holding group, item, weight and price values, with
 * an empty TemplateDict subclass.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class ShopItemChooseTemplate : ITemplate<int>
{
    public int entry;
    public int group;
    public int itemEntry;
    public int weight;
    public int price;
    public void Init()
    {

    }
    public int GetKey()
    {
        return entry;
    }
}

public class ShopItemChooseTemplateData : TemplateDict<int, ShopItemChooseTemplate>
{

}
