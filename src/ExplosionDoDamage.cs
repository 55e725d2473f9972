using UnityEngine;

/// <summary>
/// Routes explosion damage to the first matching component in order: player, destructible object,
/// enemy.
/// </summary>
public class ExplosionDoDamage
{
    /// <summary>
    /// Sends a generic damage value to the script marked with the respective component
    /// </summary>
    /// <param name="collider">Object to send damage to</param>
    /// <param name="damage">How much damage to send to the object</param>
    public bool SendDamage(Collider collider, float damage)
    {
        // A missing collider reports no damage instead of throwing.
        if (collider == null)
            return false;

        PlayerController playerController = null;

        if (collider.TryGetComponent<PlayerController>(out playerController))
        {
            playerController.DoDamage(damage);
            return true;
        }


        ObjectHealth objHealth = null;

        if (collider.TryGetComponent<ObjectHealth>(out objHealth))
        {
            objHealth.DoDamage(damage);
            return true;
        }

        EnemyBehaviourRefactor enemyBeh;
       
        if (collider.TryGetComponent<EnemyBehaviourRefactor>(out enemyBeh))
        {
            enemyBeh.DoDamage(damage);
            return true;
        }

        return false;
    }
    /// <summary>
    /// Sends a generic damage value to the script marked with the respective component and logs a debug message on success
    /// </summary>
    /// <param name="collider">Object to send damage to</param>
    /// <param name="damage">How much damage to send to the object</param>
    /// <param name="debug">Debug flag; the message is logged on success either way</param>
    public bool SendDamage(Collider collider, float damage, bool debug)
    {
        PlayerController playerController;
        ObjectHealth objHealth;
        EnemyBehaviourRefactor enemyBeh;

        // A missing collider, or one with none of the three components, reports no damage.
        if (collider == null || !(collider.TryGetComponent<PlayerController>(out playerController)
            || collider.TryGetComponent<ObjectHealth>(out objHealth)
            || collider.TryGetComponent<EnemyBehaviourRefactor>(out enemyBeh)))
            return false;

        Debug.Log("Collider: " + collider.name + "\tDamage: " + damage);        
        return SendDamage(collider, damage);
    }
}
