/*
 * Fires pooled bullets from the gun barrel toward a target marker, which Update moves to the
 * enemy's target each frame. Shoots come as single shots or bursts. The alternative is to make the
 * enemy kill itself after a delay. Shoot is the entry point: it checks three flags, sets up the
 * first BulletController, then starts either BurstShoot, which fires the remaining rounds spaced
 * by cooldownShot, or TriggerPullCooldown directly. TriggerPullCooldown restores the enemy's speed
 * and, after cooldownTriggerPull, clears the flags so Shoot can fire again. Melee never fires from
 * Shoot, and Selfexplosion takes its own branch.
 */
using UnityEngine;

public class EnemyWeapon : MonoBehaviour
{
    public enum EnemyProjectileType
    {
        Bullet,
        Missile,
        Melee,
        Selfexplosion,
    }

    [Header("Values")]
    [SerializeField] private string weaponName = "";
    [SerializeField] private float projectileDamage = 10f;
    [SerializeField] private float projectileSpeed = 25f;
    [SerializeField] private float projectileSecondSpeed = 90f;
    [SerializeField] private float cooldownTriggerPull = .7f;
    [SerializeField] private float cooldownShot = .07f;
    [SerializeField] private int bulletsPerBurst = 3;
    [SerializeField] private float movementSpeedMultiplierWhenFiring = 1;
    [SerializeField] private EnemyProjectileType projectileType;
    [SerializeField] private PlayerWeapon.FiringType firingType;
    [SerializeField] private bool toggleDebug = true;
    [SerializeField] private bool splashDamage;
    [SerializeField] private float splashRange;
    [SerializeField] private AnimationCurve splashFalloff;

    [Header("Object References")]
    [SerializeField] private EnemyWeaponObjectRefs wpnObj;
    [SerializeField] private EnemyBehaviourRefactor enemy;

    [System.Serializable]
    class EnemyWeaponSoundEvents
    {
        [SerializeField] public FMODUnity.EventReference shoot;
        [SerializeField] public FMODUnity.EventReference triggerPullCooldown;
        [SerializeField] public FMODUnity.EventReference outOfAmmo;
        [SerializeField] public FMODUnity.EventReference addAmmo;
    }
    [Header("Sound Events")]
    [SerializeField] private EnemyWeaponSoundEvents soundEvents;

    /// <summary>
    /// Fills missing references: the barrel falls back to this object and the enemy to the nearest
    /// EnemyBehaviourRefactor up the hierarchy.
    /// </summary>
    private void Awake()
    {
        //Check gun barrel ref
        if (wpnObj.gunBarrel == null)
        {
            wpnObj.gunBarrel = gameObject;
        }

        //Check enemy ref
        if (enemy == null)
        {
            enemy = gameObject.GetComponentInParent<EnemyBehaviourRefactor>();
        }
    }

    private void Update()
    {
        // The enemy's target is written as a local position relative to the marker's parent; Shoot
        // and BurstShoot then read the marker's world position.
        wpnObj.targetPosition.transform.localPosition = enemy.targetPosition;
    }

    /// <summary>
    /// Together these gate Shoot; isShooting stays true from the first shot until
    /// TriggerPullCooldown ends, so a burst cannot be restarted partway through.
    /// </summary>
    private bool isOnTriggerPullCooldown = false;
    private bool isOnShotCooldown = false;
    private bool isShooting = false;
    public void Shoot()
    {
        if (!isShooting && !isOnTriggerPullCooldown && !isOnShotCooldown
            && !projectileType.Equals(EnemyProjectileType.Selfexplosion) && !projectileType.Equals(EnemyProjectileType.Melee))
        {
            isShooting = true;
            // Slows or speeds the enemy while firing, e.g. a multiplier of 0.5 halves its speed
            // until SpeedReset runs in TriggerPullCooldown; the default of 1 leaves it unchanged.
            enemy.SetSpeed(enemy.Speed * movementSpeedMultiplierWhenFiring, enemy.TurnSpeed);

            if (toggleDebug)
            {
                Debug.Log(weaponName + " says \"BANG!\"");
            }

            GameObject firedBullet = PoolManager.Instance.FireBullet();
            Vector3 targetPosition = wpnObj.targetPosition.transform.position;

            firedBullet.SetActive(true);
            firedBullet.transform.position = wpnObj.gunBarrel.transform.position;
            // The bullet is moved to the barrel first, so its facing and NormalizedDirection both
            // point from the barrel to the target point read just above.
            firedBullet.transform.localRotation = Quaternion.LookRotation(targetPosition - firedBullet.transform.position);

            //Setting the bullet controller attributes
            BulletController bullet = firedBullet.GetComponent<BulletController>();
            bullet.EnemyBullet = true;

            bullet.ProjectileDamage = projectileDamage;
            bullet.Speed = projectileSpeed;
            bullet.SecondSpeed = projectileSecondSpeed;
            bullet.ProjectileTypeEnemy = projectileType;
            bullet.SplashDamage = splashDamage;
            bullet.SplashRange = splashRange;
            bullet.SplashFalloff = splashFalloff;

            bullet.Target = targetPosition;
            bullet.ToggleDebug = toggleDebug;

            bullet.NormalizedDirection = (targetPosition - firedBullet.transform.position).normalized;
            bullet.JustFired = true;

            // With the defaults (Burst, 3 per burst) this bullet is the first and BurstShoot fires
            // 2 more; a count of 1 or less, or any other firing type, goes straight to the
            // trigger-pull cooldown.
            if (firingType == PlayerWeapon.FiringType.Burst && bulletsPerBurst > 1)
            {
                StartCoroutine(BurstShoot(bulletsPerBurst - 1));
            }
            else
            {
                StartCoroutine(TriggerPullCooldown());
            }
        }
        else if (projectileType.Equals(EnemyProjectileType.Selfexplosion) && !isOnTriggerPullCooldown)
        {
            // This branch ignores isShooting and the shot cooldown. SelfExplosion sets the
            // trigger-pull flag and never clears it, so only the first call gets here; later calls
            // do nothing.
            enemy.SetSpeed(enemy.Speed * movementSpeedMultiplierWhenFiring, enemy.TurnSpeed);
            StartCoroutine(SelfExplosion());
        }
    }
    
    /// <summary>
    /// Each round waits cooldownShot with the shot flag set, then aims at the marker's current
    /// position, so later rounds follow a moving target; with 2 rounds at 0.07 s the last bullet
    /// leaves 0.14 s after the first. TriggerPullCooldown starts afterwards even when the guard
    /// skipped every round.
    /// </summary>
    private System.Collections.IEnumerator BurstShoot(int rounds)
    {
        if (!isOnTriggerPullCooldown && !isOnShotCooldown)
        {
            if (!projectileType.Equals(EnemyProjectileType.Selfexplosion))
            {
                for (int i = 0; i < rounds; i++)
                {
                    isOnShotCooldown = true;
                    yield return new WaitForSeconds(cooldownShot);
                    isOnShotCooldown = false;

                    GameObject firedBullet = PoolManager.Instance.FireBullet();
                    Vector3 targetPosition = wpnObj.targetPosition.transform.position;

                    firedBullet.SetActive(true);
                    firedBullet.transform.position = wpnObj.gunBarrel.transform.position;
                    firedBullet.transform.localRotation = Quaternion.LookRotation(targetPosition - firedBullet.transform.position);

                    //Setting the bullet controller attributes
                    BulletController bullet = firedBullet.GetComponent<BulletController>();
                    bullet.EnemyBullet = true;

                    bullet.ProjectileDamage = projectileDamage;
                    bullet.Speed = projectileSpeed;
                    bullet.SecondSpeed = projectileSecondSpeed;
                    bullet.ProjectileTypeEnemy = projectileType;
                    bullet.SplashDamage = splashDamage;
                    bullet.SplashRange = splashRange;
                    bullet.SplashFalloff = splashFalloff;

                    bullet.Target = targetPosition;
                    bullet.ToggleDebug = toggleDebug;

                    bullet.NormalizedDirection = (targetPosition - firedBullet.transform.position).normalized;
                    bullet.JustFired = true;
                }
            }
        }
        
        StartCoroutine(TriggerPullCooldown());
    }

    /// <summary>
    /// After cooldownTriggerPull seconds the enemy takes damage equal to its own ArmourPoints.
    /// </summary>
    private System.Collections.IEnumerator SelfExplosion() 
    {
        isOnTriggerPullCooldown = true;
        yield return new WaitForSeconds(cooldownTriggerPull);
        enemy.DoDamage(enemy.ArmourPoints);
    }

    /// <summary>
    /// Speed is restored at once, but firing stays blocked for cooldownTriggerPull; with the
    /// defaults a full burst cycle lasts about 0.14 + 0.7 = 0.84 s.
    /// </summary>
    private System.Collections.IEnumerator TriggerPullCooldown()
    {
        enemy.SpeedReset();
        isOnTriggerPullCooldown = true;
        yield return new WaitForSeconds(cooldownTriggerPull);
        isOnTriggerPullCooldown = false;
        isShooting = false;
    }

    public bool IsShooting => isShooting;
}
