/*
 * Drives one fired projectile, either a straight bullet or an arcing missile, and removes it on
 * impact, on arrival or after a timeout. The shooter sets the public properties and raises
 * JustFired. The next Update then fixes the arc and schedules the timeout. Every way of removing
 * the projectile ends in HideBulletGeneral, which deactivates the object and resets its type and
 * direction for the next use. Splash hits go through Detonation, which hands damage to
 * ExplosionDoDamage.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    private bool enemyBullet = false;

    #region Public Accessors

    public bool EnemyBullet
    {
        get { return enemyBullet; }
        set { enemyBullet = value; }
    }
    public float ProjectileDamage { get; set; }
    public float Speed
    {
        get { return speed; }
        set { speed = value; }
    }
    public float SecondSpeed
    {
        get { return secondSpeed; }
        set { secondSpeed = value; }
    }
    public PlayerWeapon.Projectile ProjectileType { get; set; }
    public EnemyWeapon.EnemyProjectileType ProjectileTypeEnemy { get; set; }
    public bool SplashDamage { get; set; }
    public float SplashRange { get; set; }
    public AnimationCurve SplashFalloff { get; set; }
    public Vector3 Target { get; set; }
    public Vector3 NormalizedDirection { get; set; }
    public bool Hit { get; set; }
    /// <summary>
    /// Set by the shooter after configuring a shot; Update consumes it once and clears it.
    /// </summary>
    public bool JustFired { get; set; }
    public bool ToggleDebug { get; set; }

    #endregion

    #region Implementation

    private void Update()
    {
        // One-time setup per shot. The arc's control point is the ground midpoint at height 10;
        // from (0,1,0) to a target at (10,0,20) it is (5,10,10). initialCurve is set true again
        // here because hiding does not reset it.
        if(JustFired)
        {
            // Removes the projectile after 8 seconds if nothing else did first; the hide methods
            // cancel this pending call.
            Invoke("HideBulletTimeout", 8);
            controlPoint = new Vector3((transform.position.x + Target.x) /2, 10, (transform.position.z + Target.z) /2);
            startPoint = transform.position;
            initialCurve = true;
            JustFired = false;
        }

        if (!enemyBullet && ProjectileType.Equals(PlayerWeapon.Projectile.Bullet))
        {
            // Straight bullets fly along NormalizedDirection at speed units per second, and their
            // height is held at 1 so they stay level.
            transform.position += speed * Time.deltaTime * NormalizedDirection;
            transform.position = new Vector3(transform.position.x, 1, transform.position.z);
        }
        else if (ProjectileType.Equals(PlayerWeapon.Projectile.Missile) ^ ProjectileTypeEnemy.Equals(EnemyWeapon.EnemyProjectileType.Missile))
        {
            //set bullet position to curve
            if (transform.position != controlPoint && initialCurve)
            {
                // Phase one climbs toward the control point at speed; the exact equality below
                // ends this phase once MoveTowards lands on it.
                transform.position = Vector3.MoveTowards(transform.position, controlPoint, speed * Time.deltaTime);
            }
            else if (transform.position == controlPoint && initialCurve)
            {
                initialCurve = false;
            }
            else if (transform.position != startPoint && !initialCurve)
            {
                // Phase two dives straight at Target at secondSpeed, so the path is two line
                // segments rather than a smooth curve.
                transform.position = Vector3.MoveTowards(transform.position, Target, secondSpeed * Time.deltaTime);
            }

            // Arrival within 0.05 units is the missile's only impact, because OnTriggerEnter
            // ignores missiles.
            if (Vector3.Distance(transform.position, Target) < 0.05f)
            {
                Detonation();
                HideBullet();
            }
        }
        else if (enemyBullet && ProjectileTypeEnemy.Equals(EnemyWeapon.EnemyProjectileType.Bullet))
        {
            transform.position += speed * Time.deltaTime * NormalizedDirection;
            transform.position = new Vector3(transform.position.x, 1, transform.position.z);
        }
        else if (enemyBullet && ProjectileTypeEnemy.Equals(EnemyWeapon.EnemyProjectileType.Selfexplosion))
        {
            // situation accounted for but not used
        }
    }

    public void SetEnemyBullet(bool isEnemyBullet)
    {
        EnemyBullet = isEnemyBullet;
    }

    private void Detonation()
    {
        // A zero or negative range would give an empty sphere and a division by zero in the
        // falloff, so it is raised to 0.1.
        if (SplashRange <= 0)
        {
            SplashRange = 0.1f;
        }

        // The shared 30-slot buffer caps how many colliders can be damaged; any extra overlaps are
        // dropped.
        int hits = Physics.OverlapSphereNonAlloc(transform.position, SplashRange, colliders);

        if (hits > 0)
        {
            for (int i = 0; i < hits; i++)
            {
                float dist = Vector3.Distance(transform.position, colliders[i].transform.position);
                // Falloff is sampled at distance divided by range, and the result is truncated to
                // an int. With damage 100 and range 5, a collider 2.5 away samples the curve at
                // 0.5; if the curve gives 0.4 there, it takes 40.
                int damage = (int) (ProjectileDamage * SplashFalloff.Evaluate((dist / SplashRange)));
                edd.SendDamage(colliders[i], damage);         
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Invisible Wall")
            || other.CompareTag("Secret")
            || other.CompareTag("Interactable"))
        {
            return;
        }

        // Missiles pass through triggers and detonate only on reaching Target in Update.
        if (ProjectileType.Equals(PlayerWeapon.Projectile.Missile) ^ ProjectileTypeEnemy.Equals(EnemyWeapon.EnemyProjectileType.Missile))
        {
            return;
        }

        if (!other.CompareTag("Pickup") 
            && !other.CompareTag("Explosion") 
            && !other.CompareTag("Bullet") 
            && !other.CompareTag("Objective"))
        {
            // Player shots ignore Player-tagged colliders. Enemy shots stop on anything not
            // excluded above, the player included. Splash is applied before hiding while the
            // position is still the impact point.
            if (!enemyBullet && !other.CompareTag("Player"))
            {
                if (SplashDamage)
                {
                    Detonation();
                }
                HideBulletCollision(other);
            }
            else if (enemyBullet)
            {
                if (SplashDamage)
                {
                    Detonation();
                }
                HideBulletCollision(other);
            }
        }
    }

    private void HideBullet()
    {
        // Guards against hiding twice in one frame, for example arrival and a trigger together.
        if (gameObject.activeSelf == false)
        {
            return;
        }

        // Cancelling the pending timeout stops it from hiding this object after it has been reused
        // for a later shot.
        CancelInvoke("HideBulletTimeout");
        if (ToggleDebug) { Debug.Log("Bullet hit target"); }
        HideBulletGeneral();
    }

    private void HideBulletTimeout()
    {
        if (ToggleDebug) { Debug.Log("Bullet timed out"); }
        HideBulletGeneral();
    }

    private void HideBulletCollision(Collider other)
    {
        if (gameObject.activeSelf == false)
        {
            return;
        }

        CancelInvoke("HideBulletTimeout");
        if (ToggleDebug) { Debug.Log("Bullet hit object tagged as " + other.tag
                                    + "\nObject name: " + other.name
                                    + "\nEnemyBullet: " + enemyBullet.ToString() + " | "); }
        HideBulletGeneral();
    }

    private void HideBulletGeneral()
    {
        gameObject.SetActive(false);
        // The position is moved to the origin after deactivation, and both types go back to Bullet
        // so the missile XOR test starts clean.
        gameObject.transform.position = Vector3.zero;

        ProjectileType = PlayerWeapon.Projectile.Bullet;
        ProjectileTypeEnemy = EnemyWeapon.EnemyProjectileType.Bullet;

        NormalizedDirection = Vector3.zero;
    }

    #endregion

    #region Variable Storage

    /// <summary>
    /// Default straight and phase-one speed, in units per second; phase two of the arc uses
    /// secondSpeed.
    /// </summary>
    private float speed = 20.0f;
    private float secondSpeed = 50.0f;
    private Vector3 controlPoint = Vector3.zero;
    private Vector3 startPoint = Vector3.zero;
    private bool initialCurve = true;
    private ExplosionDoDamage edd = new ExplosionDoDamage();
    /// <summary>
    /// Reused by every Detonation on this projectile, so no array is allocated per explosion.
    /// </summary>
    private Collider[] colliders = new Collider[30];

    #endregion
}
