/*
 * Holds a unit's combat stats as public float fields, with a smaller parallel stat set in
 * PropertyFromLua that is filled from a creature combat template. The OutputProperty overloads
 * build a Property from star or quality templates. Such objects are then combined with +, - and
 * the percentage-style *, rounded by trimProperty, or flattened into a ValidProperty list by
 * GetValidData. All three operators change and return their left operand, so a caller that needs
 * the original must copy it first with the copy constructor. PowerRateProperty caches one shared
 * Property of factors read from ConstantTemplateData on its first call.
 */
using System.Collections.Generic;
using UnityEngine;

public class Property
{
    /// <summary>
    /// Lazily built cache behind PowerRateProperty, null until the first call. The same instance is
    /// handed to every caller, so changing its fields, or passing it as the left operand of +, - or
    /// *, changes it for all later callers too.
    /// </summary>
    static private Property powerRate = null;
    public int entry;
    public float maxHP;
    public float damage;
    public float armor;
    public float crit;
    public float hit;
    public float dodge;
    public float speed;
    public float critDmgRatio;
    public float ragePoint;
    public float inviteFightTime;
    public float cooldown;
    public float hpRechange;
    public float hpSteal;
    public float dmgPower;
    public float dmgReduction;
    public float armorReduction;
    public float FinalDmgUp;
    public float FinalDmgDown;
    public float Resist;
    public float PhysicDef;
    public float MagicDef;
    public float StormDefence;
    public float StrategyDefence;
    public float NaturalDefence;
    public float CareerDefDec;
    /// <summary>
    /// Starts at -1 from the default constructor. Only the copy constructor and direct assignment
    /// change it, since none of the operators or trimProperty carry it over.
    /// </summary>
    public float curHP;
    /// <summary>
    /// An int, unlike the other stats. Only + and - combine it, and the copy constructor copies it;
    /// *, trimProperty, ToString and GetValidData ignore it.
    /// </summary>
    public int BuffDmgUp;

    /// <summary>
    /// Every other field keeps its default of zero, so a fresh object adds nothing when used as the
    /// right operand of + or -.
    /// </summary>
    public Property()
    {
        this.curHP = -1f;
    }

    /// <summary>
    /// Copies each field one by one, so later changes to either object do not affect the other. pro
    /// must not be null. This is how to keep an untouched original before using the mutating
    /// operators.
    /// </summary>
    public Property(Property pro)
    {
        this.entry = pro.entry;
        this.maxHP = pro.maxHP;
        this.damage = pro.damage;
        this.armor = pro.armor;
        this.crit = pro.crit;
        this.hit = pro.hit;
        this.dodge = pro.dodge;
        this.speed = pro.speed;
        this.critDmgRatio = pro.critDmgRatio;
        this.ragePoint = pro.ragePoint;
        this.inviteFightTime = pro.inviteFightTime;
        this.cooldown = pro.cooldown;
        this.hpRechange = pro.hpRechange;
        this.hpSteal = pro.hpSteal;
        this.dmgPower = pro.dmgPower;
        this.dmgReduction = pro.dmgReduction;
        this.armorReduction = pro.armorReduction;
        this.FinalDmgUp = pro.FinalDmgUp;
        this.FinalDmgDown = pro.FinalDmgDown;
        this.Resist = pro.Resist;
        this.PhysicDef = pro.PhysicDef;
        this.MagicDef = pro.MagicDef;
        this.StormDefence = pro.StormDefence;
        this.StrategyDefence = pro.StrategyDefence;
        this.NaturalDefence = pro.NaturalDefence;
        this.CareerDefDec = pro.CareerDefDec;
        this.curHP = pro.curHP;
        this.BuffDmgUp = pro.BuffDmgUp;
    }

    /// <summary>
    /// Fills fourteen factors on the first call only. hit, Resist, FinalDmgUp, FinalDmgDown, the
    /// defence fields and inviteFightTime stay zero. Values that ConstantTemplateData reports after
    /// that first call are never picked up, because the cached object is returned as is.
    /// </summary>
    static public Property PowerRateProperty()
    {
        if (powerRate == null)
        {
            powerRate = new Property();
            powerRate.maxHP = ConstantTemplateData.GetValue("MAXHP_FACTOR");
            powerRate.damage = ConstantTemplateData.GetValue("DAMAGE_FACTOR");
            powerRate.armor = ConstantTemplateData.GetValue("ARMOR_FACTOR");
            powerRate.crit = ConstantTemplateData.GetValue("CRIT_FACTOR");
            powerRate.dodge = ConstantTemplateData.GetValue("DODGE_FACTOR");
            powerRate.speed = ConstantTemplateData.GetValue("SPEED_FACTOR");
            powerRate.critDmgRatio = ConstantTemplateData.GetValue("CRITDMGRATIO_FACTOR");
            powerRate.ragePoint = ConstantTemplateData.GetValue("RAGEPOINT_FACTOR");
            powerRate.hpRechange = ConstantTemplateData.GetValue("HPRECHANGE_FACTOR");
            powerRate.hpSteal = ConstantTemplateData.GetValue("HPSTEAL_FACTOR");
            powerRate.dmgPower = ConstantTemplateData.GetValue("DMGPOWER_FACTOR");
            powerRate.dmgReduction = ConstantTemplateData.GetValue("DMGREDUCTION_FACTOR");
            powerRate.armorReduction = ConstantTemplateData.GetValue("ARMORREDUCTION_FACTOR");
            powerRate.cooldown = ConstantTemplateData.GetValue("COOLDOWN_FACTOR");
        }
        return powerRate;
    }

    /// <summary>
    /// Returns a new object and leaves this one unchanged. Count-like stats are truncated toward
    /// zero by the int cast, so 99.9 gives 99 and -3.7 gives -3. Ratio-like stats are rounded to
    /// two decimals by formatting with "#0.00" and parsing back, so 0.156 gives "0.16" and then
    /// 0.16. Fields not listed (entry, ragePoint, inviteFightTime, cooldown, BuffDmgUp) come back
    /// as zero, and curHP as -1.
    /// </summary>
    public Property trimProperty()
    {
        Property newProperty = new Property();
        newProperty.maxHP = (int)this.maxHP;
        newProperty.damage = (int)this.damage;
        newProperty.armor = (int)this.armor;
        // ToString(format) and float.Parse both use the current culture, so the decimal separator
        // written is the one read back.
        newProperty.crit = float.Parse(this.crit.ToString("#0.00"));
        newProperty.hit = (int)this.hit;
        newProperty.Resist = (int)this.Resist;
        newProperty.FinalDmgUp = (int)this.FinalDmgUp;
        newProperty.FinalDmgDown = (int)this.FinalDmgDown;
        newProperty.PhysicDef = (int)this.PhysicDef;
        newProperty.MagicDef = (int)this.MagicDef;
        newProperty.StormDefence = (int)this.StormDefence;
        newProperty.StrategyDefence = (int)this.StrategyDefence;
        newProperty.NaturalDefence = (int)this.NaturalDefence;
        newProperty.CareerDefDec = (int)this.CareerDefDec;
        newProperty.dodge = float.Parse(this.dodge.ToString("#0.00"));
        newProperty.critDmgRatio = float.Parse(this.critDmgRatio.ToString("#0.00"));
        newProperty.speed = float.Parse(this.speed.ToString("#0.00"));
        newProperty.hpRechange = float.Parse(this.hpRechange.ToString("#0.00"));
        newProperty.hpSteal = float.Parse(this.hpSteal.ToString("#0.00"));
        newProperty.dmgPower = float.Parse(this.dmgPower.ToString("#0.00"));
        newProperty.dmgReduction = float.Parse(this.dmgReduction.ToString("#0.00"));
        newProperty.armorReduction = float.Parse(this.armorReduction.ToString("#0.00"));
        return newProperty;
    }

    /// <summary>
    /// Builds a one-line text dump for display or logging. Several labels differ from the field
    /// names: anger is ragePoint, friendTime is inviteFightTime, switchColddown is cooldown,
    /// hpStolen is hpSteal and armorDec is armorReduction. entry, curHP and BuffDmgUp are left out,
    /// and the text ends with a trailing ", ".
    /// </summary>
    public override string ToString()
    {
        string str = "maxHP: " + this.maxHP.ToString() + ", ";
        str += "damage: " + this.damage.ToString() + ", ";
        str += "armor: " + this.armor.ToString() + ", ";
        str += "crit: " + this.crit.ToString() + ", ";
        str += "hit: " + this.hit.ToString() + ", ";
        str += "dodge: " + this.dodge.ToString() + ", ";
        str += "speed: " + this.speed.ToString() + ", ";
        str += "critDmgRatio: " + this.critDmgRatio.ToString() + ", ";
        str += "anger: " + this.ragePoint.ToString() + ", ";
        str += "friendTime: " + this.inviteFightTime.ToString() + ", ";
        str += "switchColddown: " + this.cooldown.ToString() + ", ";
        str += "hpRechange: " + this.hpRechange.ToString() + ", ";
        str += "hpStolen: " + this.hpSteal.ToString() + ", ";
        str += "armorDec: " + this.armorReduction.ToString() + ", ";
        str += "dmgPower: " + this.dmgPower.ToString() + ", ";
        str += "dmgReduction: " + this.dmgReduction.ToString() + ", ";
        str += "FinalDmgUp: " + this.FinalDmgUp.ToString() + ", ";
        str += "FinalDmgDown: " + this.FinalDmgDown.ToString() + ", ";
        str += "Resist: " + this.Resist.ToString() + ", ";
        str += "PhysicDef: " + this.PhysicDef.ToString() + ", ";
        str += "MagicDef: " + this.MagicDef.ToString() + ", ";
        str += "StormDefence: " + this.StormDefence.ToString() + ", ";
        str += "StrategyDefence: " + this.StrategyDefence.ToString() + ", ";
        str += "NaturalDefence: " + this.NaturalDefence.ToString() + ", ";
        str += "CareerDefDec: " + this.CareerDefDec.ToString() + ", ";

        return str;
    }

    /// <summary>
    /// Appends one ValidProperty per stat that passes its check, in a fixed order, to the caller's
    /// list. The list must not be null and is never cleared, so calling twice with the same list
    /// adds every entry again.
    /// </summary>
    public void GetValidData(ref List<ValidProperty> valids)
    {
        // Most checks truncate to int before comparing, so a value such as 0.6 is skipped.
        // FinalDmgUp, FinalDmgDown, critDmgRatio, dmgPower, dmgReduction, Resist and the defence
        // stats compare the raw float instead, so 0.6 passes for them.
        if ((int)this.maxHP > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_HP,(int)this.maxHP));
        }
        if ((int)this.damage > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_Damage, (int)this.damage));
        }
        if ((int)this.armor > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_Armor, (int)this.armor));
        }
        // The check uses the truncated value but the untruncated value is stored. A crit of 1.5 is
        // listed as 1.5, while 0.5 is dropped.
        if ((int)this.crit > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_Critical, this.crit));
        }
        if ((int)this.hit > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_Hit, this.hit));
        }
        if (this.FinalDmgUp > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_FinaldmgUp, FinalDmgUp));
        }
        if (this.FinalDmgDown > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_FinaldmgDown, FinalDmgDown));
        }
        // Stored as a percentage: a critDmgRatio of 0.5 is listed as 50.
        if (this.critDmgRatio > 0f)
        {
            valids.Add(new ValidProperty(PropertyType.Type_CritDmg, this.critDmgRatio * 100f));
        }
        if ((int)this.dodge > 0)
        {
	        valids.Add(new ValidProperty(PropertyType.Type_Dodge, (int)this.dodge));
        }
        if ((int)this.speed > 0)
        {
	        valids.Add(new ValidProperty(PropertyType.Type_Speed, (int)this.speed));
        }
	    if ((int)this.ragePoint > 0)
	    {
		    valids.Add(new ValidProperty(PropertyType.Type_Rage, (int)this.ragePoint));
	    }
	    if ((int)this.inviteFightTime > 0)
	    {
		    valids.Add(new ValidProperty(PropertyType.Type_FightTime, (int)this.inviteFightTime));
	    }
	    if ((int)this.cooldown > 0)
	    {
		    valids.Add(new ValidProperty(PropertyType.Type_Cooldown, (int)this.cooldown));
	    }
	    if ((int)this.hpRechange > 0)
	    {
		    valids.Add(new ValidProperty(PropertyType.Type_hpRechange, (int)this.hpRechange));
	    }
	    if ((int)this.hpSteal > 0)
	    {
		    // Only values of at least 1 pass the check, but the fractional part is kept, so 2.4 is
		    // listed as 2.4.
		    valids.Add(new ValidProperty(PropertyType.Type_hpStolen, this.hpSteal));
	    }
	    // Scaled by 100 like critDmgRatio, so a dmgPower of 0.12 is listed as 12. dmgReduction
	    // below follows the same rule.
	    if (this.dmgPower > 0f)
	    {
		    valids.Add(new ValidProperty(PropertyType.Type_dmgUp, this.dmgPower * 100f));
	    }
	    if (this.dmgReduction > 0f)
	    {
		    valids.Add(new ValidProperty(PropertyType.Type_dmgDown, this.dmgReduction * 100f));
	    }
	    if ((int)this.armorReduction > 0)
	    {
		    valids.Add(new ValidProperty(PropertyType.Type_ArmorDec, (int)this.armorReduction));
	    }
	    if (this.Resist > 0)
	    {
		    valids.Add(new ValidProperty(PropertyType.Type_Resist, this.Resist));
	    }
	    if (this.PhysicDef > 0)
	    {
		    valids.Add(new ValidProperty(PropertyType.Type_PhysicDef, PhysicDef));
	    }
	    if (this.MagicDef > 0)
	    {
		    valids.Add(new ValidProperty(PropertyType.Type_MagicDef, MagicDef));
	    }
	    if (this.StormDefence > 0)
	    {
		    valids.Add(new ValidProperty(PropertyType.Type_StormDefence, StormDefence));
	    }
	    if (this.StrategyDefence > 0)
	    {
		    valids.Add(new ValidProperty(PropertyType.Type_StrategyDefence, StrategyDefence));
	    }
	    if (this.NaturalDefence > 0)
	    {
		    valids.Add(new ValidProperty(PropertyType.Type_NaturalDefence, NaturalDefence));
	    }
	    if (this.CareerDefDec > 0)
	    {
		    valids.Add(new ValidProperty(PropertyType.Type_CareerDefDec, CareerDefDec));
	    }
    }

    /// <summary>
    /// Returns null when template is null. Otherwise it copies the six stats common to star
    /// templates; every other field stays zero and curHP stays -1.
    /// </summary>
    static public Property OutputProperty(WarriorStarPropTemplate template)
    {
        Property prop = new Property();

        if (template == null)
        {
            return null;
        }

        prop.maxHP = template.maxHp;
        prop.armor = template.armor;
        prop.damage = template.damage;
        prop.crit = template.crit;
        prop.critDmgRatio = template.critDmgRatio;
        prop.dodge = template.dodge;

        return prop;
    }

    /// <summary>
    /// Same six-stat mapping as the star overloads, but read from a warrior quality template; null
    /// gives null.
    /// </summary>
    static public Property OutputProperty(WarriorQualityTemplate template)
    {
        Property prop = new Property();

        if (template == null)
        {
            return null;
        }

        prop.maxHP = template.maxHp;
        prop.armor = template.armor;
        prop.damage = template.damage;
        prop.crit = template.crit;
        prop.critDmgRatio = template.critDmgRatio;
        prop.dodge = template.dodge;

        return prop;
    }

    /// <summary>
    /// Same six-stat mapping for item star templates; null gives null.
    /// </summary>
    static public Property OutputProperty(ItemStarPropTemplate template)
    {
        Property prop = new Property();
        if (template == null)
        {
            return null;
        }
        
        prop.maxHP = template.maxHp;
        prop.armor = template.armor;
        prop.damage = template.damage;
        prop.crit = template.crit;
        prop.critDmgRatio = template.critDmgRatio;
        prop.dodge = template.dodge;

        return prop;
    }

    /// <summary>
    /// Item quality templates carry eight more stats than the other templates, from speed through
    /// armorReduction, so this overload copies fourteen fields. hit, Resist and the defence stats
    /// stay zero.
    /// </summary>
    static public Property OutputProperty(ItemQualityTemplate template)
    {
        Property prop = new Property();

        if (template == null)
        {
            return null;
        }

        prop.maxHP = template.maxHp;
        prop.armor = template.armor;
        prop.damage = template.damage;
        prop.crit = template.crit;
        prop.critDmgRatio = template.critDmgRatio;
        prop.dodge = template.dodge;
	    prop.speed = template.speed;
	    prop.ragePoint = template.ragePoint;
	    prop.hpSteal = template.hpSteal;
        prop.hpRechange = template.hpRechange;
	    prop.cooldown = template.cooldown;
	    prop.dmgPower = template.dmgPower;
	    prop.dmgReduction = template.dmgReduction;
	    prop.armorReduction = template.armorReduction;


        return prop;
    }

    /// <summary>
    /// Adds prop2 into prop1 field by field and returns prop1 itself, so x = a + b also changes a.
    /// For example, maxHP 100 plus 40 leaves a.maxHP at 140. entry, inviteFightTime and curHP are
    /// not summed. A null operand throws NullReferenceException.
    /// </summary>
    static public Property operator +(Property prop1, Property prop2)
    {
        prop1.maxHP += prop2.maxHP;
        prop1.damage += prop2.damage;
        prop1.armor += prop2.armor;
        prop1.crit += prop2.crit;
        prop1.hit += prop2.hit;
        prop1.dodge += prop2.dodge;
	    prop1.speed += prop2.speed;
        prop1.critDmgRatio += prop2.critDmgRatio;
	    prop1.ragePoint += prop2.ragePoint;
        prop1.cooldown += prop2.cooldown;
        prop1.hpRechange += prop2.hpRechange;
        prop1.hpSteal += prop2.hpSteal;
        prop1.dmgPower += prop2.dmgPower;
        prop1.dmgReduction += prop2.dmgReduction;
        prop1.armorReduction += prop2.armorReduction;
        prop1.FinalDmgUp += prop2.FinalDmgUp;
        prop1.FinalDmgDown += prop2.FinalDmgDown;
        prop1.Resist += prop2.Resist;
        prop1.PhysicDef += prop2.PhysicDef;
        prop1.MagicDef += prop2.MagicDef;
        prop1.StormDefence += prop2.StormDefence;
        prop1.StrategyDefence += prop2.StrategyDefence;
        prop1.NaturalDefence += prop2.NaturalDefence;
        prop1.CareerDefDec += prop2.CareerDefDec;
        prop1.BuffDmgUp += prop2.BuffDmgUp;
        return prop1;
    }

    /// <summary>
    /// Subtracts in place on prop1 with no lower bound, so armor 10 minus 25 leaves prop1.armor at
    /// -15. It covers the same fields as + and, like +, returns the changed left operand.
    /// </summary>
    static public Property operator -(Property prop1, Property prop2)
    {
        prop1.maxHP -= prop2.maxHP;
        prop1.damage -= prop2.damage;
        prop1.armor -= prop2.armor;
        prop1.crit -= prop2.crit;
        prop1.hit -= prop2.hit;
        prop1.dodge -= prop2.dodge;
	    prop1.speed -= prop2.speed;
        prop1.critDmgRatio -= prop2.critDmgRatio;
	    prop1.ragePoint -= prop2.ragePoint;
        prop1.cooldown -= prop2.cooldown;
        prop1.hpRechange -= prop2.hpRechange;
        prop1.hpSteal -= prop2.hpSteal;
        prop1.dmgPower -= prop2.dmgPower;
        prop1.dmgReduction -= prop2.dmgReduction;
        prop1.armorReduction -= prop2.armorReduction;
        prop1.FinalDmgUp -= prop2.FinalDmgUp;
        prop1.FinalDmgDown -= prop2.FinalDmgDown;
        prop1.Resist -= prop2.Resist;
        prop1.PhysicDef -= prop2.PhysicDef;
        prop1.MagicDef -= prop2.MagicDef;
        prop1.StormDefence -= prop2.StormDefence;
        prop1.StrategyDefence -= prop2.StrategyDefence;
        prop1.NaturalDefence -= prop2.NaturalDefence;
        prop1.CareerDefDec -= prop2.CareerDefDec;
        prop1.BuffDmgUp -= prop2.BuffDmgUp;

        return prop1;
    }

    /// <summary>
    /// Treats each field of prop2 as a percent bonus on the matching field of prop1, changing prop1
    /// in place. For example, damage 200 with prop2.damage 15 becomes 200 + 200 * 0.15 = 230. A
    /// zero in prop2 leaves that field unchanged. speed, ragePoint, cooldown, hpRechange, hpSteal,
    /// armorReduction, inviteFightTime, BuffDmgUp, entry and curHP are not scaled.
    /// </summary>
    static public Property operator *(Property prop1, Property prop2)
    {
        prop1.maxHP += prop1.maxHP * (prop2.maxHP * 0.01f);
        prop1.damage += prop1.damage * (prop2.damage * 0.01f);
        prop1.armor += prop1.armor * (prop2.armor * 0.01f);
        prop1.crit += prop1.crit * (prop2.crit * 0.01f);
        prop1.critDmgRatio += prop1.critDmgRatio * (prop2.critDmgRatio * 0.01f);
        prop1.hit += prop1.hit * (prop2.hit * 0.01f);
        prop1.dodge += prop1.dodge * (prop2.dodge * 0.01f);
        prop1.dmgPower += prop1.dmgPower * (prop2.dmgPower * 0.01f);
        prop1.dmgReduction += prop1.dmgReduction * (prop2.dmgReduction * 0.01f);
        prop1.FinalDmgUp += prop1.FinalDmgUp * (prop2.FinalDmgUp * 0.01f);
        prop1.FinalDmgDown += prop1.FinalDmgDown * (prop2.FinalDmgDown * 0.01f);
        prop1.Resist += prop1.Resist * (prop2.Resist * 0.01f);
        prop1.PhysicDef += prop1.PhysicDef * (prop2.PhysicDef * 0.01f);
        prop1.MagicDef += prop1.MagicDef * (prop2.MagicDef * 0.01f);
        prop1.StormDefence += prop1.StormDefence * (prop2.StormDefence * 0.01f);
        prop1.StrategyDefence += prop1.StrategyDefence * (prop2.StrategyDefence * 0.01f);
        prop1.NaturalDefence += prop1.NaturalDefence * (prop2.NaturalDefence * 0.01f);
        prop1.CareerDefDec += prop1.CareerDefDec * (prop2.CareerDefDec * 0.01f);
        return prop1;
    }
}

/* LUA里的属性定义 */
public class PropertyFromLua
{
    public float HP;
    public float Damage;
    public float PhysicDefence;
    public float MagicDefence;
    public float Hit;
    public float Dodge;
    public float Crit;
    public float Resist;
    public float CritDmg;
    public float DmgUp;
    public float DmgDown;
    public float DmgPercentUp;
    public float DmgPercentDown;
    /// <summary>
    /// -1 after the default constructor. OutputProperty sets it to the template's maxHp, so a unit
    /// built that way starts at full HP.
    /// </summary>
    public float curHP;
    public int BuffDmgUp;
    public float StormDefence;
    public float StrategyDefence;
    public float NaturalDefence;
    public float CareerDefDec;

    public PropertyFromLua()
    {
        this.curHP = -1f;
    }

    /// <summary>
    /// Returns null for a null template. Template names map onto this class's own names: armor
    /// becomes PhysicDefence, magicdef becomes MagicDefence and critDmgRatio becomes CritDmg. The
    /// four damage-modifier fields and BuffDmgUp are set to zero explicitly, and curHP starts equal
    /// to HP.
    /// </summary>
    static public PropertyFromLua OutputProperty(CreatureCombatPropTemplate template)
    {
        PropertyFromLua prop = new PropertyFromLua();

        if (template == null)
        {
            return null;
        }

        prop.HP = template.maxHp;
        prop.Damage = template.damage;
        prop.PhysicDefence = template.armor;
        prop.MagicDefence = template.magicdef;
        prop.Hit = template.hit;
        prop.Dodge = template.dodge;
        prop.Crit = template.crit;
        prop.Resist = template.resist;
        prop.CritDmg = template.critDmgRatio;
        prop.DmgUp = 0;
        prop.DmgDown = 0;
        prop.DmgPercentUp = 0;
        prop.DmgPercentDown = 0;
        prop.curHP = template.maxHp;
        prop.BuffDmgUp = 0;
        prop.StormDefence = template.StormDefence;
        prop.StrategyDefence = template.StrategyDefence;
        prop.NaturalDefence = template.NaturalDefence;
        prop.CareerDefDec = template.CareerDefDec;

        return prop;
    }
}
