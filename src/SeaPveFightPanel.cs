using UnityEngine;

/// <summary>
/// The sea fight's panel. The ultimate-spell button is switched off while the fleet changes stage.
/// </summary>
public class SeaPveFightPanel : PanelLogic
{
    public static SeaPveFightPanel Instance { get; private set; }

    public UIButton ultimateSpellButton;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void SetEnableUltimateSpell(bool enable)
    {
        if (ultimateSpellButton != null)
        {
            ultimateSpellButton.enabled = enable;
        }
    }
}
