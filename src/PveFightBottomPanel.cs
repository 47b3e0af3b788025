using System;
using UnityEngine;

/// <summary>
/// The fight's bottom bar: the steered hero's spells, the auto-fight switch and the dodge button.
/// Show opens it with the fight's getters.
/// </summary>
public class PveFightBottomPanel : PanelLogic
{
    public static PveFightBottomPanel instance { get; private set; }

    private static Func<bool> isEnabledGetter;
    private static Func<Warrior> activeWarriorGetter;
    private static Action<bool> setAutoFight;
    private static Func<bool> autoFightGetter;

    public FightButton DodgeBtn;
    /// <summary>
    /// The helper buttons follow the fight while this is set.
    /// </summary>
    public bool isUpdateHelpBtns = true;
    public bool showAutoButton;
    public bool showUltimateButtons;
    public bool manualUltimate;
    public bool isKO { get; private set; }

    public static void Show(Func<bool> isEnabled, Func<Warrior> activeWarrior, Action<bool> onAutoChange, Func<bool> isAuto, bool showAuto, bool showUltimate, bool manualUltimate = false)
    {
        isEnabledGetter = isEnabled;
        activeWarriorGetter = activeWarrior;
        setAutoFight = onAutoChange;
        autoFightGetter = isAuto;
        UIUtility.ShowPanel("PveFightBottomPanel");
        if (instance != null)
        {
            instance.showAutoButton = showAuto;
            instance.showUltimateButtons = showUltimate;
            instance.manualUltimate = manualUltimate;
        }
    }

    void Awake()
    {
        instance = this;
        if (DodgeBtn == null)
        {
            DodgeBtn = gameObject.AddComponent<FightButton>();
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public Warrior activeWarrior
    {
        get { return activeWarriorGetter == null ? null : activeWarriorGetter(); }
    }

    /// <summary>
    /// The auto-fight button: turns auto play on or off.
    /// </summary>
    public void OnClickAuto()
    {
        if (setAutoFight != null && (isEnabledGetter == null || isEnabledGetter()))
        {
            setAutoFight(autoFightGetter == null || !autoFightGetter());
        }
    }

    public void OnActiveWarriorChange()
    {
    }

    public void OnKO()
    {
        isKO = true;
    }

    /// <summary>
    /// Whether the spell buttons can be used; a safe zone turns them off.
    /// </summary>
    public bool isSkillEnabled { get; private set; } = true;

    public void SetSkillEnable(bool enable)
    {
        isSkillEnabled = enable;
    }
}
