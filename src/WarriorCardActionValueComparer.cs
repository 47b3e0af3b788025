using System.Collections.Generic;

/// <summary>
/// Orders cards by their hero's action value, highest first: the quickest heroes go in first.
/// </summary>
public class WarriorCardActionValueComparer : IComparer<WarriorCard>
{
    public int Compare(WarriorCard a, WarriorCard b)
    {
        return ActionValue(b).CompareTo(ActionValue(a));
    }

    private static float ActionValue(WarriorCard card)
    {
        return card == null || card.template == null ? 0f : card.template.actionValue;
    }
}
