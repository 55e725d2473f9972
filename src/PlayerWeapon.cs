/*
 * Loads one weapon's values and fires pooled projectiles from its barrel toward a target object.
 * In Awake it takes its stats from a persistent player data object when one exists, choosing the
 * primary or secondary slot by type, and otherwise from the manually assigned stats. It then
 * copies every value and replaces the model. Shoot fires the first round, then either starts a
 * burst coroutine for the rest or goes straight to the trigger-pull cooldown. A burst also ends in
 * that cooldown. Two flags set by these coroutines decide whether Shoot may fire.
 */
using FMODUnity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerWeapon : MonoBehaviour
{

    /// <summary>
    /// Chooses which slot of the persistent player data Awake loads.
    /// </summary>
    public enum WeaponType
    {
        Primary, 
        Secondary
    }

    /// <summary>
    /// Fallback stats, used only when no persistent player data object is found.
    /// </summary>
    [SerializeField] private WeaponStats manualWeaponStats;

    /// <summary>
    /// The inspector values below are used as they are only when no stats asset is found. Otherwise
    /// LoadWeapon overwrites them.
    /// </summary>
    [Header("Values")]
    [SerializeField] public WeaponType type;
    [SerializeField] private string weaponName = "Burst Gun";
    [SerializeField] private Projectile projectileType;
    [SerializeField] private float projectileDamage = 100;
    [SerializeField] private float projectileSpeed = 50;
    [Tooltip("Speed of projectile after hitting control point in arc (for missile weapons)")]
    [SerializeField] private float projectileSecondSpeed = 100;
    [SerializeField] private FiringType firingType = FiringType.Burst;
    /// <summary>
    /// LoadWeapon resets this to the maximum. Each projectile fired takes one.
    /// </summary>
    [SerializeField] private int currentAmmunition = 60;
    [SerializeField] private int maximumAmmunition = 60;
    /// <summary>
    /// Wait after a single shot, or after the last round of a burst, before Shoot accepts another
    /// pull.
    /// </summary>
    [SerializeField] private float cooldownTriggerPull = 0.5f;
    /// <summary>
    /// Gap between rounds inside a burst.
    /// </summary>
    [SerializeField] private float cooldownShot = 0.05f;
    /// <summary>
    /// Counts the first round, so 3 means one round from Shoot plus two from BurstShoot. A value of
    /// 1 or less fires a single round.
    /// </summary>
    [SerializeField] private int bulletsPerBurst = 3;

    [SerializeField] private bool splashDamage;
    [SerializeField] private float splashRange;
    [SerializeField] private AnimationCurve splashFalloff;

    [SerializeField] private bool toggleDebug = true;

    [Header("Object References")]
    [SerializeField] private PlayerWeaponObjectRefs wpnObj;

    [Header("Sound Events")]
    [SerializeField] private PlayerWeaponSoundEvents soundEvents;

    PersistentPlayerData persistentPlayerData;

    /// <summary>
    /// Stays null when neither source provides stats, and then the inspector values stand.
    /// </summary>
    [HideInInspector] public WeaponStats weaponStats;

    /// <summary>
    /// Set while TriggerPullCooldown waits. Shoot refuses to fire during that time.
    /// </summary>
    private bool isOnTriggerPullCooldown;
    private bool isOnShotCooldown;

    private void Reset()
    {

    }

    /// <summary>
    /// Persistent data takes priority over manualWeaponStats even when its slot is empty. In that
    /// case weaponStats stays null and nothing is loaded.
    /// </summary>
    private void Awake()
    {
        persistentPlayerData = FindObjectOfType<PersistentPlayerData>();

        if(persistentPlayerData != null)
        {
            if(type == WeaponType.Primary)
            {
                weaponStats = persistentPlayerData.PrimaryWeapon;
                
            }
            else
            {
                weaponStats = persistentPlayerData.SecondaryWeapon;
                
            }
        }
        else if(manualWeaponStats != null)
        {
            weaponStats = manualWeaponStats;
        }

        if(weaponStats != null)
        {
            LoadWeapon(weaponStats);
        }

        // Without an assigned barrel, projectiles spawn at the weapon's own position.
        if(wpnObj.gunBarrel == null)
        {
            wpnObj.gunBarrel = gameObject;
        }

        
        

    }

    /// <summary>
    /// Replaces the current model with a new instance of the stats' model at the weapon's origin.
    /// It then copies every stat and sound reference and refills ammunition.
    /// </summary>
    private void LoadWeapon(WeaponStats stats)
    {
        // In the editor the old model is removed at once. In a build Destroy removes it at the end
        // of the frame.
        if (Application.isEditor)
        {
            DestroyImmediate(wpnObj.weaponModel);
        }
        else
        {
            Destroy(wpnObj.weaponModel);
        }

        GameObject weaponModel = Instantiate(stats.weaponModel, transform);
        weaponModel.transform.localPosition = Vector3.zero;
        weaponModel.transform.localRotation = Quaternion.identity;

        // The layer and tag are applied to the model and its direct children only. Deeper
        // descendants keep the prefab's values.
        weaponModel.layer = 8;
        weaponModel.tag = "Player";

        foreach (Transform child in weaponModel.transform)
        {
            child.gameObject.layer = 8;
            child.gameObject.tag = "Player";
        }

        wpnObj.weaponModel = weaponModel;

        weaponName = stats.weaponName;
        projectileType = stats.projectileType;
        projectileDamage = stats.projectileDamage;
        projectileSpeed = stats.projectileSpeed;
        projectileSecondSpeed = stats.projectileSecondSpeed;
        firingType = stats.firingType;
        maximumAmmunition = stats.maximumAmmunition;
        currentAmmunition = maximumAmmunition;
        cooldownTriggerPull = stats.cooldownTriggerPull;
        cooldownShot = stats.cooldownShot;
        bulletsPerBurst = stats.bulletsPerBurst;
        splashDamage = stats.splashDamage;
        splashRange = stats.splashRange;
        splashFalloff = stats.splashFalloff;

        // Writes into the serialized sound-events object, so the stats' sounds replace whatever
        // the inspector held.
        soundEvents.shoot = stats.shoot;
        soundEvents.triggerPullCooldown = stats.triggerPullCooldown;
        soundEvents.outOfAmmo = stats.outOfAmmo;
        soundEvents.addAmmo = stats.addAmmo;
    }

    #region Local Properties
    public WeaponType Type => type;

    public string WeaponName => weaponName;

    public Projectile ProjectileType => projectileType;

    public float ProjectileDamage => projectileDamage;

    /// <summary>
    /// Writable so ReplenishAmmo can refill it. The setter applies no clamp.
    /// </summary>
    public int CurrentAmmunition { get => currentAmmunition; set => currentAmmunition = value; }

    public int MaximumAmmunition => maximumAmmunition;

    public FiringType FireType => firingType;
    #endregion



    #region Shooting Stuff
    /// <summary>
    /// A Burst weapon with bulletsPerBurst 3 and 60 rounds fires one round here and two more
    /// cooldownShot apart, leaving 57. It then waits cooldownTriggerPull.
    /// </summary>
    public void Shoot()
    {

        // A shot needs ammo and no active cooldown; isOnShotCooldown holds while a burst is under
        // way.
        if (currentAmmunition > 0 && isOnTriggerPullCooldown == false && isOnShotCooldown == false)
        {
            if(toggleDebug == true)
            {
                Debug.Log(weaponName + " says \"BANG!\"");
            }

            // Takes an inactive projectile from the pool, which grows by one when none is free.
            GameObject spawnedProjectile = PoolManager.Instance.FireBullet();

            Vector3 aimPoint = wpnObj.target.transform.position;

            spawnedProjectile.SetActive(true);
            spawnedProjectile.transform.position = wpnObj.gunBarrel.transform.position;
            spawnedProjectile.transform.localRotation = Quaternion.LookRotation(aimPoint - spawnedProjectile.transform.position);

            BulletController bulletController = spawnedProjectile.GetComponent<BulletController>();
            
            // Pooled projectiles are reused, so every field is set again on each shot. This
            // includes EnemyBullet, which the player's trigger checks.
            bulletController.EnemyBullet = false;
            bulletController.ProjectileDamage = projectileDamage;
            bulletController.Speed = projectileSpeed;
            bulletController.SecondSpeed = projectileSecondSpeed;
            bulletController.ProjectileType = projectileType;
          
            bulletController.SplashDamage = splashDamage;
            bulletController.SplashRange = splashRange;
            bulletController.SplashFalloff = splashFalloff;
            bulletController.Target = aimPoint;
            bulletController.ToggleDebug = toggleDebug;

            bulletController.NormalizedDirection = (aimPoint - spawnedProjectile.transform.position).normalized;
            bulletController.JustFired = true;

            // This 100-unit raycast only draws a debug line and does not affect the shot. The line
            // is green to whatever the ray hits, or red along the firing direction when it hits
            // nothing.
            if (Physics.Raycast(wpnObj.gunBarrel.transform.position, aimPoint - wpnObj.gunBarrel.transform.position, out RaycastHit hit, 100))
            {
                if(toggleDebug == true)
                {
                    Debug.DrawLine(wpnObj.gunBarrel.transform.position, hit.point, Color.green, 4);
                }
                
            }
            else
            {
                if(toggleDebug == true)
                {
                    Debug.DrawLine(wpnObj.gunBarrel.transform.position, wpnObj.gunBarrel.transform.position + 100 * bulletController.NormalizedDirection, Color.red, 4);
                }
                
            }

            currentAmmunition--;

            // Semiautomatic and Automatic shots, and bursts of one, go straight to the
            // trigger-pull cooldown.
            if (firingType == FiringType.Burst && bulletsPerBurst > 1)
            {
                StartCoroutine(BurstShoot(bulletsPerBurst - 1));
            }
            else
            {
                StartCoroutine(TriggerPullCooldown());
            }
            
        }

    }

    /// <summary>
    /// Fires rounds more projectiles, for example 2 after the first for a 3-round burst, stopping
    /// early when the ammunition runs out.
    /// </summary>
    IEnumerator BurstShoot(int rounds)
    {
        // With 2 rounds left, a 3-round burst fires one round in Shoot and one here, then stops at
        // zero.
        for (int i = 0; i < rounds && currentAmmunition > 0; i++)
        {
            // Raising the flag before the wait blocks new Shoot calls between rounds. The
            // trigger-pull flag is not set until the burst ends.
            isOnShotCooldown = true;
            yield return new WaitForSeconds(cooldownShot);
            isOnShotCooldown = false;

            if(toggleDebug == true)
            {
                Debug.Log(weaponName + " says \"BANG!\"");
            }

            GameObject spawnedProjectile = PoolManager.Instance.FireBullet();
            
            // Read again for each round, so each burst round aims where the target is at that
            // moment.
            Vector3 aimPoint = wpnObj.target.transform.position;

            spawnedProjectile.SetActive(true);
            spawnedProjectile.transform.position = wpnObj.gunBarrel.transform.position;
            spawnedProjectile.transform.localRotation = Quaternion.LookRotation(aimPoint - spawnedProjectile.transform.position);
            
            BulletController bulletController = spawnedProjectile.GetComponent<BulletController>();
            
            bulletController.EnemyBullet = false;
            bulletController.ProjectileDamage = projectileDamage;
            bulletController.Speed = projectileSpeed;
            bulletController.SecondSpeed = projectileSecondSpeed;
            bulletController.ProjectileType = projectileType;
            
            bulletController.SplashDamage = splashDamage;
            bulletController.SplashRange = splashRange;
            bulletController.SplashFalloff = splashFalloff;

            bulletController.Target = aimPoint;
            bulletController.ToggleDebug = toggleDebug;

            bulletController.NormalizedDirection = (aimPoint - spawnedProjectile.transform.position).normalized;
            bulletController.JustFired = true;

            if (Physics.Raycast(wpnObj.gunBarrel.transform.position, aimPoint - wpnObj.gunBarrel.transform.position, out RaycastHit hit, 100))
            {
                if(toggleDebug == true)
                {
                    Debug.DrawLine(wpnObj.gunBarrel.transform.position, hit.point, Color.green, 4);
                }
                
                
            }
            else
            {
                if(toggleDebug == true)
                {
                    Debug.DrawLine(wpnObj.gunBarrel.transform.position, wpnObj.gunBarrel.transform.position + 100 * bulletController.NormalizedDirection, Color.red, 4);
                }
                
            }
            
            currentAmmunition--;
        }

        // Starts only after the last round, so a 3-round burst with cooldownShot 0.05 and
        // cooldownTriggerPull 0.5 blocks Shoot for 0.6 seconds in all.
        StartCoroutine(TriggerPullCooldown());


    }


    IEnumerator TriggerPullCooldown()
    {
        isOnTriggerPullCooldown = true;
        yield return new WaitForSeconds(cooldownTriggerPull);
        isOnTriggerPullCooldown = false;
    }
    #endregion

    /// <summary>
    /// Adds ammunition capped at the maximum, for example 50 of 60 plus 20 gives 60.
    /// </summary>
    public void ReplenishAmmo(int ammo)
    {
        if (CurrentAmmunition + ammo >= MaximumAmmunition)
        {
            CurrentAmmunition = MaximumAmmunition;
        }
        else
        {
            CurrentAmmunition += ammo;
        }
    }

    /// <summary>
    /// Handed to each projectile. This class does not branch on it.
    /// </summary>
    public enum Projectile
    {
        Bullet, 
        Missile
    }

    /// <summary>
    /// Automatic fires while the button is held and Burst adds follow-up rounds. The player
    /// movement class allows the other types one shot per press.
    /// </summary>
    public enum FiringType
    {
        Semiautomatic,
        Burst,
        Automatic
    }
}
