/*
 * Runs one enemy: noticing the player, turning, chasing, firing its weapons, taking bullet damage
 * and dying. Each frame Update checks health, then tests awareness and targeting by distance and
 * line of sight. Aiming and movement follow awareness, and firing needs both awareness and
 * targeting. Death is handled once in EnemyKilled, which updates shared stats, swaps to death
 * models and schedules destruction. Speeds are kept in values and mirrored onto the NavMeshAgent
 * through SetSpeed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Per-enemy tunables edited in the Inspector; armourPointsCurrent is both the live health and the
/// value that DoDamage and bullets lower.
/// </summary>
[Serializable]
internal class EnemyValues
{
    [SerializeField]
    public string enemyName = "MT";
    [SerializeField]
    public float armourPointsCurrent = 400;
    [SerializeField]
    public float armourPointsMax = 400;

    [SerializeField]
    public float baseSpeed = 11;
    [Tooltip("Turn speed determines the speed at which the core models turn")]
    [SerializeField]
    public float turnSpeed = 40;
    [Tooltip("Aim speed determines the speed at which the head models turn")]
    [SerializeField]
    public float aimSpeed = 45;
    [Tooltip("Time immediately after taking damage that the enemy is invincible to more damage. Generally leave as is")]
    [SerializeField]
    public float invincibilityTime = 0.001f;
}

[Serializable]
internal class EnemySFX
{
    [Header("Movement")]
    [SerializeField]
    private FMODUnity.EventReference movement;

    public FMODUnity.EventReference Movement { get => movement; set => movement = value; }
}

public class EnemyBehaviourRefactor : MonoBehaviour
{
    public enum MovementType
    {
        None,
        Chase,
        Maintain,
        Evade
    }
    public enum AttackBehaviour
    {
        None,
        Simultaneous,
        Sequential,
        Random
    }

    [SerializeField] 
    private EnemyValues values;

    [Tooltip("Optimal distance to chase player to. 0 will chase to player's exact location. -1 will not move.")]
    [SerializeField]
    private float distanceFromPlayer = 6;
    [Tooltip("Distance from the player that it will chase/turn to look at the player.")]
    [SerializeField]
    private float awarenessRange = 5;
    [Tooltip("Distance from the player that it will attack.")]
    [SerializeField]
    private float targetingRange = 5;
    [Header("Movement Behaviour")]
    [SerializeField]
    private MovementType movementType;
    [SerializeField]
    private bool usingNavMesh;
    [SerializeField]
    private bool randomStartRotation;
    [Tooltip("Currently a little bugged")]
    [SerializeField]
    private bool idleAimingRotation;

    [Space(5), Header("Weapons")]
    [Tooltip("None - does not attack. " +
            "\nSimultaneous - every weapon cycles at the same time. " +
            "\nSequential - cycles each weapon in sequence. " +
            "\nRandom - picks a random weapon from the list.")]
    [SerializeField] 
    private AttackBehaviour attackBehaviour;
    [SerializeField]
    private List<EnemyWeapon> weapons;
    /// <summary>
    /// Index of the weapon fired last in Sequential and Random modes.
    /// </summary>
    int weaponIndex;

    [Header("Objects")]
    [Tooltip("These are what turn depending on movement")]
    [SerializeField]
    private List<GameObject> coreModels;
    [Tooltip("These turn only toward the player")]
    [SerializeField]
    private List<GameObject> headModels;
    [Tooltip("Spawn in on death")]
    [SerializeField]
    private List<GameObject> deathModels;

    [Space(5)]
    [SerializeField] 
    private EnemySFX sfx;

    /// <summary>
    /// Only these layers can block or satisfy the sight test, so colliders on other layers do not
    /// hide the player.
    /// </summary>
    private LayerMask sightlineLayerMask;
    private bool awareOfPlayer = false;
    private bool targetingPlayer = false;
    NavMeshAgent agent;
    private bool isAlive = true;

    private float initialHealth;
    private bool tempInvincible = false;
    private float initialBaseSpeed;
    private float initialTurnSpeed;
    /// <summary>
    /// Yaw in degrees at the centre of the idle sweep; AimAtPlayer keeps it in step with the head.
    /// </summary>
    private float lastRotationY = 0;

    [HideInInspector]
    public Vector3 targetPosition;
    float targetDistance;
    PlayerController player;
    private GlobalStatsManager statsManager;

    void Awake()
    {
        sightlineLayerMask =
            LayerMask.GetMask("Default", "Player", "Interactible", "Destructible");
    }

    void Start()
    {
        // Speeds are cached so SpeedReset can restore them after StopMoving or SetSpeed has
        // changed them.
        initialHealth = values.armourPointsMax;
        initialBaseSpeed = values.baseSpeed;
        initialTurnSpeed = values.turnSpeed;

        // A target closer than 0.5 along z is replaced by a point 8 units ahead.
        if(targetPosition == null || targetPosition.z <= 0.5f)
        {
            targetPosition = new Vector3(0, 0, 8);
        }

        if (randomStartRotation)
        {
            // Only the yaw of a random rotation is kept, so the enemy stays upright.
            Quaternion newRotation = Quaternion.Euler(0, (UnityEngine.Random.rotation).eulerAngles.y, 0);
            transform.rotation = newRotation;
        }

        // The heading in degrees; AimIdle uses it as the centre of the sweep.
        lastRotationY = transform.rotation.eulerAngles.y;

        if (usingNavMesh)
        {
            // usingNavMesh requires a NavMeshAgent on this object; the agent starts with the
            // Inspector speeds.
            agent = GetComponent<NavMeshAgent>();
            agent.speed = values.baseSpeed;
            agent.angularSpeed = values.turnSpeed;
        }

        // Update dereferences player on every live frame, and EnemyKilled uses statsManager, so
        // both must exist in the scene.
        player = FindObjectOfType<PlayerController>();
        statsManager = FindObjectOfType<GlobalStatsManager>();
    }

    private void Update()
    {
        if (HealthCheck())
        {
            // Awareness needs both range and sight; losing either one drops awareness in the same
            // frame.
            if (Vector3.Distance(transform.position, player.transform.position) < awarenessRange 
                && CanSeePlayer())
            {
                awareOfPlayer = true;
                AimAtPlayer();

                // Setting speed to 0, distanceFromPlayer to -1 or movement to None keeps the enemy
                // still while it still aims.
                if (values.baseSpeed != 0 && distanceFromPlayer != -1 && movementType != MovementType.None)
                {
                    Movement();
                }
            }
            else 
            {
                awareOfPlayer = false;
                if(idleAimingRotation)
                {
                    AimIdle();
                }
            }

            if (Vector3.Distance(transform.position, player.transform.position) < targetingRange
                && CanSeePlayer())
            {
                targetingPlayer = true;
            }
            else
            {
                targetingPlayer = false;
            }

            // Firing needs awareness and targeting together, so in practice the smaller of
            // awarenessRange and targetingRange limits it.
            if (awareOfPlayer && targetingPlayer && weapons.Count > 0) 
            { 
                ShootAtPlayer(); 
            }
        }
        else
        {
            // Speed is zeroed on every frame after death.
            SetSpeed(0, 0);
        }
    }

    private void Movement()
    {
        // Only Chase moves the enemy here; the other movement types leave it where it is.
        if (movementType == MovementType.Chase)
        {
            // The spot distanceFromPlayer short of the player, or where the enemy stands if it is
            // already closer.
            Vector3 destination = Vector3.MoveTowards(player.transform.position, transform.position, distanceFromPlayer);
            if (usingNavMesh)
            {
                agent.SetDestination(destination);
            }
            else
            {
                // Without a NavMesh the enemy slides straight at the destination at baseSpeed
                // units per second, ignoring obstacles.
                transform.position =
                Vector3.MoveTowards(transform.position, destination, values.baseSpeed * Time.deltaTime);
            }
        }
    }

    private bool CanSeePlayer()
    {
        Vector3 rayOrigin = transform.position;
        // The ray starts 2 units above the enemy's origin.
        rayOrigin.y += 2;

        Vector3 toPlayer = (player.transform.position - rayOrigin);
        // The extra 2 units of height before normalising tilt the ray upward compared with the
        // straight line to the player.
        toPlayer.y += 2;
        toPlayer = toPlayer.normalized;

        RaycastHit hit;

        // The ray length is the distance from the enemy's origin to the player. The result is true
        // only when the first hit on the sight layers is Player-tagged, so any closer masked
        // collider blocks sight.
        if (Physics.Raycast(rayOrigin, toPlayer, out hit, 
            Vector3.Distance(transform.position, player.transform.position), sightlineLayerMask))
        {
            if (hit.collider.CompareTag("Player"))
            {
                return true;
            }
        }
        return false;
    }

    private void AimAtPlayer()
    {
        var toRotation = Quaternion.LookRotation(player.transform.position - transform.position);

        if (headModels.Count > 0)
        {
            // Only the first head model turns, by at most aimSpeed degrees per second, toward a
            // rotation that includes pitch.
            headModels[0].transform.rotation =
            Quaternion.RotateTowards(headModels[0].transform.rotation, toRotation, values.aimSpeed * Time.deltaTime);
            // Recording the head's yaw means the idle sweep later centres on where the enemy last
            // aimed.
            lastRotationY = headModels[0].transform.rotation.eulerAngles.y;
        }

        targetDistance = Vector3.Distance(transform.position, player.transform.position);
        // The player's distance is stored as a forward offset along z.
        targetPosition = new Vector3(0, 0, targetDistance);
    }

    private void AimIdle()
    {
        // PingPong on Time.time × 0.2 runs from 0 to 1 in 5 seconds and back. SmoothStep maps that
        // to lastRotationY ±15, so a centre of 90 sweeps from 75 to 105 and back every 10 seconds.
        float step = Mathf.SmoothStep(lastRotationY - 15, lastRotationY + 15, Mathf.PingPong(Time.time * 0.2f, 1));
        if (headModels.Count > 0)
        {
            // An absolute yaw-only rotation is written, which discards any pitch left from aiming.
            headModels[0].transform.rotation = Quaternion.Euler(0, step, 0);
        }
    }

    private void ShootAtPlayer()
    {
        if (attackBehaviour == AttackBehaviour.None)
        {
            return;
        }

        if (attackBehaviour.Equals(AttackBehaviour.Simultaneous))
        {
            // Every weapon that is not already mid-cycle starts firing.
            for (int i = 0; i < weapons.Count; i++)
            {
                if (!weapons[i].IsShooting)
                {
                    weapons[i].Shoot();
                }
            }
        }
        else if (attackBehaviour.Equals(AttackBehaviour.Sequential))
        {
            // The next weapon fires only after the current one finishes. With 3 weapons and index
            // 2, the index becomes 3, equals the count and wraps to 0.
            if (!weapons[weaponIndex].IsShooting)
            {
                weaponIndex++;
                if (weaponIndex == weapons.Count)
                {
                    weaponIndex = 0;
                }
                weapons[weaponIndex].Shoot();
            }
        }
        else if (attackBehaviour.Equals(AttackBehaviour.Random))
        {
            // Waits for the previously chosen weapon to finish; the integer overload of Range
            // excludes weapons.Count, so the index stays in bounds.
            if (!weapons[weaponIndex].IsShooting)
            {
                weaponIndex = UnityEngine.Random.Range(0, weapons.Count);
                weapons[weaponIndex].Shoot();
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only player bullets hurt the enemy. A hit starts a short window in which later bullets
        // do no damage; DoDamage is not gated by it.
        if (other.gameObject.GetComponent<BulletController>() 
            && !tempInvincible 
            && !other.gameObject.GetComponent<BulletController>().EnemyBullet)
        {
            values.armourPointsCurrent -= other.gameObject.GetComponent<BulletController>().ProjectileDamage;
            StartCoroutine(InvincibilityTime());
        }
    }

    bool HealthCheck()
    {
        // Death is handled on the first frame armour is at or below zero; isAlive then stays
        // false, so EnemyKilled runs once.
        if (isAlive && values.armourPointsCurrent <= 0)
        {
            EnemyKilled();
            return false;
        }
        else if (!isAlive) 
        {
            return false;
        }
        return true;
    }

    private void EnemyKilled()
    {
        isAlive = false;

        // A kill before the enemy ever noticed the player in its current state unlocks ActiveCamo.
        if (!awareOfPlayer)
        {
            statsManager.UnlockAchievement(AchievementManager.AchievementsEnum.ActiveCamo);
        }

        statsManager.EnemiesKilled++;
        statsManager.EnemiesKilledCurrentSortie++;
        // The lifetime kill count is pushed to Steam, saved locally, then stored to Steam.
        Steamworks.SteamUserStats.SetStat("ENEMIES_DESTROYED", statsManager.EnemiesKilled);
        statsManager.SaveData();
        Steamworks.SteamUserStats.StoreStats();

        StopMoving();
        if (GetComponent<ItemDrops>() != null)
        {
            GetComponent<ItemDrops>().ItemDrop();
        }

        for (int i = 0; i < coreModels.Count; i++)
        {
            coreModels[i].SetActive(false);
        }

        for (int i = 0; i < headModels.Count; i++)
        {
            headModels[i].SetActive(false);
        }

        for (int i = 0; i < deathModels.Count; i++)
        {
            deathModels[i].SetActive(true);
        }

        // Disabling the collider stops further trigger hits while the wreck stays visible.
        if (gameObject.TryGetComponent(out Collider c))
        {
            c.enabled = false;
        }

        // The object is destroyed 10 seconds later, which leaves time for death models and drops.
        StartCoroutine(DestructionDelay());
    }

    public void DoDamage(float damage)
    {
        // No invincibility window or death check is applied here; HealthCheck on the next Update
        // reacts to the new value.
        values.armourPointsCurrent -= damage;
    }

    public string EnemyName 
    { 
        get 
        { 
            return values.enemyName; 
        } 
    }
    public float ArmourPoints 
    { 
        get 
        {   
            return values.armourPointsCurrent; 
        } 
    }
    public float Speed 
    { 
        get 
        { 
            return values.baseSpeed; 
        } 
        set 
        { 
            values.baseSpeed = value; 
        } 
    }
    public float TurnSpeed 
    { 
        get 
        { 
            return values.turnSpeed; 
        } 
        set 
        { 
            values.turnSpeed = value; 
        } 
    }

    public bool SpeedReset()
    {
        SetSpeed(initialBaseSpeed, initialTurnSpeed);
        return true;
    }
    public void StopMoving()
    {
        SetSpeed(0, 0);
        if (usingNavMesh)
        {
            // NavMesh enemies are also halted on the agent, beyond having zero speed.
            agent.isStopped = true;
        }        
    }
    /// <summary>
    /// The agent is kept in sync when NavMesh is used.
    /// </summary>
    public void SetSpeed(float speed, float turnSpeed)
    {
        values.baseSpeed = speed;
        values.turnSpeed = turnSpeed;

        if (usingNavMesh)
        {
            agent.speed = speed;
            agent.angularSpeed = turnSpeed;
        }
    }

    /// <summary>
    /// Coroutine that holds tempInvincible true for values.invincibilityTime seconds, measured in
    /// scaled time.
    /// </summary>
    IEnumerator InvincibilityTime()
    {
        tempInvincible = true;
        yield return new WaitForSeconds(values.invincibilityTime);
        tempInvincible = false;
    }

    IEnumerator DestructionDelay()
    {
        yield return new WaitForSeconds(10);
        Destroy(gameObject);
    }
}
