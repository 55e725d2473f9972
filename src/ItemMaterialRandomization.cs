using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives every listed renderer the same material, either random or the default entry.
/// </summary>
public class ItemMaterialRandomization : MonoBehaviour
{
    /*
     * Initial idea: pass in a list of materials
     * randomize between them
     * 
     * Pass in a list of models
     * apply mats to them all
     */

    [SerializeField] bool randomizeMaterial = true;
    [SerializeField] int defaultIndex = 0;

    [SerializeField] List<Material> materials = new List<Material>();
    [SerializeField] List<MeshRenderer> models = new List<MeshRenderer>();

    void Awake()
    {
        // Indexing the list before the random check means an empty list or out-of-range
        // defaultIndex throws even when randomizing.
        Material mat = materials[defaultIndex];
        if (randomizeMaterial)
        {
            mat = materials[UnityEngine.Random.Range(0, materials.Count)];
        }
        
        for (int i = 0; i < models.Count; i++)
        {
            models[i].material = mat;
        }
    }
}
