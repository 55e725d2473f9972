using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List of sorties shown on the level select screen.
/// </summary>
public class SortieLevelSelectData : MonoBehaviour
{
    [SerializeField] private List<SortieData> sortieDatas;

    /// <summary>
    /// Called to refresh all sortie stats; it does nothing at present.
    /// </summary>
    public void UpdateAllSortieStats()
    {
        
    }
}
