/*
 * Groups a weapon's model, muzzle and aim target objects for the inspector.
 */
using UnityEngine;

[System.Serializable]
public class PlayerWeaponObjectRefs
{
    [SerializeField] public GameObject weaponModel;
    [SerializeField] public GameObject gunBarrel;
    [SerializeField] public GameObject target;
}
