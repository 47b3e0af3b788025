using ProtoBuf;

public class ShipCard
{
    public int pid;
    public Property finalProperty;

    /// <summary>
    /// 法宝卡片对象的模板Id
    /// </summary>
    public int entry { get; set; }

    /// <summary>
    /// 名称（目前固定）
    /// </summary>
    public string name
    {
        get
        {
            // Filled on the first read and kept after that, so every later read returns the same
            // text.
            if (this._name == string.Empty)
            {
                this._name = "��ֻ";
            }
            return this._name;
        }
    }

    /// <summary>
    /// 挂载的队列主角卡片对象
    /// </summary>
    public CaptainCard captainCard;

    /// <summary>
    /// 挂载的战斗玩家对象
    /// </summary>
    public FightShipPlayer fightPlayer;

    /// <summary>
    /// 战力值（法宝固定0）
    /// </summary>
    public int fightPower
    {
        // Always 0, whatever the template or level.
        get
        {
            return 0;
        }
    }

    #region Property

    public PlayerBase player { get; set; }   //主角随从对象的玩家对象的引用

    #endregion

    #region Template

    /// <summary>
    /// 模板数据
    /// </summary>
    private ShipBaseTemplate _template;
    public ShipBaseTemplate template
    {
        // Looked up by entry on first access and then cached. Set entry before reading this
        // property. If the lookup gives null, later reads repeat the lookup.
        get { return _template ?? (_template = TemplateDict<int, ShipBaseTemplate>.GetTemplate(this.entry)); }
    }

    /// <summary>
    /// 卡片名称
    /// </summary>
    private string _name = string.Empty;

    #endregion

    #region Method

    /// <summary>
    /// 角色等级
    /// </summary>
    public int level { get; set; }

    /// <summary>
    /// The card's stats from its ship's row of ShipAttTemplate, set as ControllerDemoBattle sets
    /// its cards': full hp, damage, hit and crit, with dodge and crit damage. No row leaves them unset.
    /// </summary>
    public void BuildProperty()
    {
        ShipAttTemplate att = TemplateDict<int, ShipAttTemplate>.GetTemplate(this.entry);
        if (att == null)
            return;

        finalProperty = new Property();
        finalProperty.maxHP = att.Durable;
        finalProperty.curHP = att.Durable;
        finalProperty.damage = att.Atk;
        finalProperty.hit = att.Hit;
        finalProperty.crit = att.Cri;
        finalProperty.dodge = att.Dod;
        finalProperty.critDmgRatio = att.CriHurd;
    }
    #endregion

}
