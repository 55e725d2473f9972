/*
 * Health for destructible objects, lowered by player bullets entering the trigger (with short
 * invincibility) and by DoDamage. Update handles death once per life: it hides the model and
 * collider, stops obstacle carving, updates and saves stats, and rolls an item drop. It then runs
 * onDeath and the death sound, and either respawns after respawnTime, destroys the object,
 * deactivates it after 3 s, or leaves it. RespawnTimer restores health, visibility and carving for
 * the next life.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using FMODUnity;

public class ObjectHealth : MonoBehaviour
{
    [Header("Values")]
    [SerializeField] private float health = 100f;
    [Tooltip("Time immediately after taking damage that obj is invincible to more damage")]
    [SerializeField] private float invincibilityTime = 0.05f;
    [SerializeField] private bool respawns = true;
    [SerializeField] private float respawnTime = 10f;
    [SerializeField] private bool hasNavMeshObstacle = true;
    [Space(10)]
    [SerializeField] UnityEvent onDeath;
    [Tooltip("If checked, object will be destroyed shortly after death")]
    [SerializeField] private bool destroyOnDeath;
    [Tooltip("If checked, object will not be disabled after death")]
    [SerializeField] private bool persistOnDeath;
    [Space(10)]
    [SerializeField] GameObject objectModel;
    [SerializeField] NavMeshObstacle navMeshObstacle;
    [SerializeField] EventReference onHitSound;
    [SerializeField] EventReference onDeathSound;
    [SerializeField] EventReference onRespawnSound;

    private float initialHealth;
    private bool isRespawnTimerRunning;
    private bool isAlive = true;
    private bool tempInvincible;
    /// <summary>
    /// Ensures onDeath and the follow-up run once per life; RespawnTimer clears it.
    /// </summary>
    private bool ranDeath;

    private void Start()
    {
        initialHealth = health;
        statsManager = FindObjectOfType<GlobalStatsManager>();

        // Carving only happens when hasNavMeshObstacle is set, and then navMeshObstacle must be
        // assigned.
        if (hasNavMeshObstacle)
        {
            navMeshObstacle.carving = true;
        }
    }

    private GlobalStatsManager statsManager;
    private void Update()
    {
        // The isAlive flag makes this run once per life even if health keeps falling.
        if (isAlive && health <= 0)
        {
            isAlive = false;
            ToggleActive(false);

            if (hasNavMeshObstacle)
            {
                navMeshObstacle.carving = false;
            }

            statsManager.ObjectsDestroyed++;
            statsManager.ObjectsDestroyedCurrentSortie++;
            statsManager.SaveData();

            ItemDrops itemDrop = GetComponent<ItemDrops>();

            if (itemDrop != null)
            {
                itemDrop.ItemDrop();
            }
        }

        // Runs in the same frame as the block above; the respawn-timer flag also keeps it from
        // repeating while a respawn is pending.
        if (!isAlive && !isRespawnTimerRunning && !ranDeath)
        {
            onDeath?.Invoke();

            RuntimeManager.PlayOneShotAttached(onDeathSound, gameObject);

            // respawns takes priority over destroyOnDeath; persistOnDeath only matters when
            // neither is set, and then the object stays active but already has its model and
            // collider hidden.
            if (respawns)
            {
                StartCoroutine(RespawnTimer());
            }
            else if (destroyOnDeath)
            {
                Destroy(gameObject);
            }
            else if (!destroyOnDeath && !persistOnDeath)
            {
                StartCoroutine(SetInactiveInTime());
            }
            else if (persistOnDeath)
            {
                gameObject.SetActive(true);
            }
            ranDeath = true;
        }
    }
    
    private void OnTriggerEnter(Collider other)
    {
        // Only BulletControllers whose ProjectileType is Bullet deal damage here; other projectile
        // types are ignored.
        if (other.gameObject.GetComponent<BulletController>() != null && !tempInvincible)
        {
            if (other.gameObject.GetComponent<BulletController>().ProjectileType == PlayerWeapon.Projectile.Bullet)
            {
                health -= other.gameObject.GetComponent<BulletController>().ProjectileDamage;
                // Trigger hits are limited to one per invincibilityTime and play no hit sound;
                // DoDamage skips the invincibility and plays one.
                StartCoroutine(InvincibilityTime());
            }
        }
    }
    
    private System.Collections.IEnumerator InvincibilityTime()
    {
        tempInvincible = true;
        yield return new WaitForSeconds(invincibilityTime);
        tempInvincible = false;
    }

    private System.Collections.IEnumerator RespawnTimer()
    {
        isRespawnTimerRunning = true;
        yield return new WaitForSeconds(respawnTime);

        isRespawnTimerRunning = false;
        // Everything is restored within one frame, so the next Update sees full health and a
        // living object.
        isAlive = true;
        ToggleActive(true);
        RuntimeManager.PlayOneShotAttached(onRespawnSound, gameObject);

        if (hasNavMeshObstacle)
        {
            navMeshObstacle.carving = true;
        }

        health = initialHealth;
        ranDeath = false;
    }
    
    private System.Collections.IEnumerator SetInactiveInTime()
    {
        // Deactivates the whole object 3 s after death, unlike ToggleActive, which only hides
        // parts of it.
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the model and disables one Collider on this object; the object stays active so Update
    /// and the respawn coroutine keep running.
    /// </summary>
    private void ToggleActive(bool state)
    {
        if (objectModel != null)
        {
            objectModel.SetActive(state);
        }

        if (gameObject.TryGetComponent<Collider>(out Collider col))
        {
            col.enabled = state;
        }
    }

    public void DoDamage(float damage)
    {
        // Health may drop below zero; death is handled in the next Update.
        health -= damage;
        RuntimeManager.PlayOneShotAttached(onHitSound, gameObject);
    }

    public float Health => health;
    public bool IsAlive => isAlive;
}
