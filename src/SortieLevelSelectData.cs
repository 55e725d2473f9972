using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List of sorties shown on the level select screen.
/// </summary>
public class SortieLevelSelectData : MonoBehaviour
{
    [SerializeField] private List<SortieData> sortieDatas;

    /// <summary>
    /// Refreshes each listed sortie from its saved data.
    /// </summary>
    public void UpdateAllSortieStats()
    {
        foreach (SortieData sortieData in sortieDatas)
        {
            sortieData.LoadSortieData();
        }
    }
}
