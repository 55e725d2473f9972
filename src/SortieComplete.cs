/*
 * Marks the end of a sortie; ObjectiveManager watches for this exact name to record the sortie and
 * start the exit sequence.
 */
using UnityEngine;

public class SortieComplete : Objective
{
    void Start()
    {
        ObjectiveName = "Sortie complete";
    }

    void Update()
    {
        if (active)
        {
            
        }
    }
}
