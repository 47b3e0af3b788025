using System;
using UnityEngine;

/// <summary>
/// One item of a LitUIScrollView: a group of rows that show consecutive data indexes.
/// </summary>
public class LitUIScrollViewItem : MonoBehaviour
{
    public GameObject[] userItems = new GameObject[0];

    /// <summary>The data index of the first row, set by the view before it asks for the fill.</summary>
    public int startIndex { get; set; }

    /// <summary>True when the last fill reached the end of the data.</summary>
    public bool isEnded { get; private set; }

    /// <summary>
    /// Calls fill(data index, row) for each row; the rows are shown first, so fill may hide one.
    /// When fill returns false the data has ended: that row and the rest are hidden.
    /// </summary>
    public void FillUserItems(Func<int, GameObject, bool> fill)
    {
        isEnded = false;
        for (int i = 0; i < userItems.Length; i++)
        {
            GameObject row = userItems[i];
            if (isEnded)
            {
                row.SetActive(false);
                continue;
            }
            row.SetActive(true);
            if (!fill(startIndex + i, row))
            {
                isEnded = true;
                row.SetActive(false);
            }
        }
    }
}
