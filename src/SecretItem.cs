/*
 * Rewards the player once when they enter the trigger with a repair, ammunition for both weapons
 * and a found-secret count. The count goes to the stats manager, the Steam stat and the save, and
 * then the inspector event fires.
 */
using UnityEngine;
using UnityEngine.Events;
using Steamworks;

public class SecretItem : MonoBehaviour
{
    [SerializeField] UnityEvent OnSecretFound;
    GlobalStatsManager statsManager;

    bool secretFound;

    PlayerController player;

    // Start is called before the first frame update
    void Start()
    {
        statsManager = FindObjectOfType<GlobalStatsManager>();
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // The secretFound flag makes every later entry do nothing.
        if(other.CompareTag("Player") == true && secretFound == false)
        {
            player = other.GetComponent<PlayerController>();
            SecretFound();
        }
    }

    void SecretFound()
    {
        secretFound = true;

        player.RepairDamage(9999);
        player.primaryWeapon.ReplenishAmmo(9999);
        player.secondaryWeapon.ReplenishAmmo(9999);
        statsManager.SecretsFound++;
        statsManager.SecretsFoundCurrentSortie++;

        // The stat is set first, and StoreStats then submits the changed stats to Steam.
        SteamUserStats.SetStat("SECRETS_FOUND", statsManager.SecretsFound);
        statsManager.SaveData();
        SteamUserStats.StoreStats();

        OnSecretFound?.Invoke();
    }
}
