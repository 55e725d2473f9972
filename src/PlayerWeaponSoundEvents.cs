/*
 * Serializable set of FMOD event references for one weapon's sounds.
 */
using FMODUnity;
using UnityEngine;

[System.Serializable]
public class PlayerWeaponSoundEvents
{
    [SerializeField] public EventReference shoot, triggerPullCooldown, outOfAmmo, addAmmo;
}
