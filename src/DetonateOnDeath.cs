/*
 * Deals one area blast when its object's health reaches zero. It polls ObjectHealth when present,
 * otherwise the enemy's armour, and fires once per death; the blast is re-armed if health rises
 * above zero again. Damage goes to colliders on the masked layers and is scaled by a falloff curve
 * over distance divided by range.
 */
using UnityEngine;

public class DetonateOnDeath : MonoBehaviour
{
    [SerializeField]
    private float detonationDamage;
    [SerializeField]
    private float detonationRange;
    [SerializeField]
    private AnimationCurve detonationDamageFalloff;
    [SerializeField]
    private LayerMask layerMask;
    [SerializeField]
    private ParticleSystem detonationParticle;

    /// <summary>
    /// Each hit collider is handed to this helper with its computed damage.
    /// </summary>
    private ExplosionDoDamage edd = new ExplosionDoDamage();
    private EnemyBehaviourRefactor enemy;
    private ObjectHealth objectHealth;
    private Collider[] colliders = new Collider[30];
    private bool detonated = false;

    private void Start()
    {
        if(TryGetComponent(out enemy))
        {
            enemy = GetComponent<EnemyBehaviourRefactor>();
        }
        if(TryGetComponent(out objectHealth))
        {
            objectHealth = GetComponent<ObjectHealth>();
        }
    }

    private void Update()
    {
        // ObjectHealth takes priority; an enemy's armour is checked only when no ObjectHealth
        // exists. With neither, nothing ever detonates.
        if(objectHealth != null)
        {
            if (objectHealth.Health <= 0 && !detonated)
            {
                Detonation();
            }
            // Resetting the flag on revival lets a reused or healed object explode again on its
            // next death.
            if(detonated && objectHealth.Health > 0)
            {
                detonated = false;
            }
        }
        else if(enemy != null)
        {
            if (enemy.ArmourPoints <= 0 && !detonated)
            {
                Detonation();
            }
            if (detonated && enemy.ArmourPoints > 0)
            {
                detonated = false;
            }
        }
    }

    private void Detonation()
    {
        // Set first so the next Update cannot trigger a second blast while health stays at or
        // below zero.
        detonated = true;

        if(detonationParticle != null)
        {
            detonationParticle.Play();
        }

        // Limited to 30 colliders on the layers in layerMask.
        int hits = Physics.OverlapSphereNonAlloc(transform.position, detonationRange, colliders, layerMask);

        if (hits > 0)
        {
            for (int i = 0; i < hits; i++)
            {
                float dist = Vector3.Distance(transform.position, colliders[i].transform.position);
                // Same falloff rule as a projectile splash: with detonationDamage 200 and range
                // 10, a collider 5 away samples the curve at 0.5. detonationRange must be above
                // zero for the ratio to be defined.
                int damage = (int)(detonationDamage * detonationDamageFalloff.Evaluate((dist / detonationRange)));
                edd.SendDamage(colliders[i], damage);
            }
        }

    }
}
