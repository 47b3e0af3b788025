using System.Collections.Generic;

/// <summary>
/// Small list algorithms.
/// </summary>
public static class AlgorithmUtils
{
    /// <summary>
    /// Shuffles the list in place (Fisher-Yates) with the engine's seeded Random.
    /// </summary>
    public static void Shuffle4List<T>(ref List<T> list)
    {
        for (int i = list.Count - 1; i > 0; --i)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }
}
