using System;
using UnityEngine;

/// <summary>
/// The gold a boss drops when hit: how much, and what collecting it does.
/// </summary>
public class BossGoldLoot : MonoBehaviour
{
    public Func<int> getGoldAmountFunc;
    public Action<int> collectedGoldFunc;
}
