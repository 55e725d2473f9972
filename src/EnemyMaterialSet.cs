/*
 * Gives an enemy's base and optional head renderers one of five matching colour materials on
 * spawn, either the chosen one or a random one. When manualMaterial later changes, the new colour
 * is applied during rendering. The material lists must follow the enum order and hold at least
 * five entries for random picks.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyMaterialSet : MonoBehaviour
{
    [SerializeField]
    private bool randomMaterialOnSpawn;
    [SerializeField]
    private bool doesItHaveAHead = true;

    private enum MaterialTypes
    {
        Green,
        Beige,
        Black,
        White,
        Grey
    }

    [SerializeField]
    private MaterialTypes manualMaterial;
    private MaterialTypes manualMaterialBackup;

    [Header("Put the \"Base\" model before the \"Head\" model")]
    [SerializeField]
    private List<MeshRenderer> models = new List<MeshRenderer>();
    [Header("Order: Green, Beige, Black, White, Grey")]
    [SerializeField]
    private List<Material> baseMaterial = new List<Material>();
    [SerializeField]
    private List<Material> headMaterial = new List<Material>();

    private void Awake()
    {
        // The enum value indexes both material lists, so Grey (4) needs a fifth entry in each.
        Material mBase = baseMaterial[(int)(manualMaterial)];
        Material mHead = null;
        if (doesItHaveAHead)
        {
            mHead = headMaterial[(int)(manualMaterial)];
        }
        if (randomMaterialOnSpawn) 
        {
            // The integer Range excludes 5, giving 0 to 4, one per colour; this replaces the
            // manual choice.
            int i = Random.Range(0, 5);                        
            mBase = baseMaterial[i];
            if (doesItHaveAHead)
            {
                mHead = headMaterial[i];
            }     
        }

        // The backup matches the manual choice even after a random pick, so the random colour
        // stays until manualMaterial is changed.
        manualMaterialBackup = manualMaterial;
        // models[0] must be the base renderer and models[1] the head; the head slot is used only
        // when doesItHaveAHead is true.
        models[0].material = mBase;
        if (doesItHaveAHead)
        {
            models[1].material = mHead;
        }
    }

    private void OnRenderObject()
    {
        // Comparing against the backup applies a change to manualMaterial, such as a runtime
        // Inspector edit, only once.
        if (manualMaterial != manualMaterialBackup)
        {
            models[0].material = baseMaterial[(int)manualMaterial];
            if (doesItHaveAHead)
            {
                models[1].material = headMaterial[(int)manualMaterial];
            }
            manualMaterialBackup = manualMaterial;
        }
    }

}
