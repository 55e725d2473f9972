/*
 * Groups an enemy weapon's barrel and target objects for the Inspector.
 */
using UnityEngine;
using System;

[Serializable]
internal class EnemyWeaponObjectRefs
{
    [SerializeField]
    public GameObject gunBarrel;
    [SerializeField]
    public GameObject targetPosition;
}
