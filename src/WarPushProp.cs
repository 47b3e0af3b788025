/*
 * Holds one entry's flat combat stats. GetProperty copies the six stat fields into a new Property
 * and leaves out the entry id.
 */
using LitJson;


public class WarPushProp
{
    public int entry;
    public float maxHP;
    public float damage;
    public float armor;
    public float crit; //! 暴击
    public float dodge; //! 闪避
    public float critDmgRatio; //! 暴击伤害比
    

    public Property GetProperty()
    {
        Property p = new Property();
        p.maxHP = this.maxHP;
        p.damage = this.damage;
        p.armor = this.armor;
        p.crit = this.crit;
        p.critDmgRatio = this.critDmgRatio;
        p.dodge = this.dodge;
        return p;
    }
}
