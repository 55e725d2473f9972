/*
 * Editor-created asset holding everything LoadWeapon copies into a weapon: model, projectile,
 * firing, ammunition, cooldown and splash values, plus FMOD sound events.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "Mechdivers Stats/Weapon Stats")]
public class WeaponStats : ScriptableObject
{
    public string weaponName;
    public GameObject weaponModel;

    public PlayerWeapon.Projectile projectileType;
    public float projectileDamage;
    public float projectileSpeed;
    public float projectileSecondSpeed;

    public PlayerWeapon.FiringType firingType;
    public int maximumAmmunition;

    public float cooldownTriggerPull;
    public float cooldownShot;
    /// <summary>
    /// Includes the first round of a burst.
    /// </summary>
    public int bulletsPerBurst;

    public bool splashDamage;
    public float splashRange;
    /// <summary>
    /// Passed to each projectile as its splash falloff curve.
    /// </summary>
    public AnimationCurve splashFalloff;

    [Header("Sound Events")]
    public FMODUnity.EventReference shoot;
    public FMODUnity.EventReference triggerPullCooldown;
    public FMODUnity.EventReference outOfAmmo;
    public FMODUnity.EventReference addAmmo;
}
