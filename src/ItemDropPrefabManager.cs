/*
 * Scene-wide holder of the pickup prefabs and the parent transform that ItemDrops looks up and
 * instantiates from.
 */
using UnityEngine;

public class ItemDropPrefabManager : MonoBehaviour
{
    [SerializeField] public GameObject apRepairKit;
    [SerializeField] public GameObject primaryAmmoPack;
    [SerializeField] public GameObject secondaryAmmoPack;

    [Space(10)]
    [SerializeField] public GameObject pickupParent;
}
