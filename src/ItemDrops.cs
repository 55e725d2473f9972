/*
 * Rolls at most one pickup per ItemDrop call, in fixed priority: AP repair kit, then primary ammo,
 * then secondary ammo. Each type is rolled only when enabled in Drops. The winner's prefab comes
 * from ItemDropPrefabManager and spawns under its parent. The spawned Item is then initialised
 * with the type and value. ObjectHealth calls ItemDrop when an object is destroyed.
 */
using UnityEngine;

/// <summary>
/// Serializable so each ItemDrops can set its own toggles, values and chances in the inspector.
/// </summary>
[System.Serializable]
class Drops
{
    #region Booleans
    [Header("AP Repair Kits")]
    [SerializeField] public bool apRepairKit = false;

    [Header("Ammo Packs")]
    [SerializeField] public bool primaryAmmoPack = false;
    [SerializeField] public bool secondaryAmmoPack = false;
    #endregion

    #region Variable percentages
    #region APRepairKit
    [Tooltip("Percentage of max health that drop will heal")]
    [SerializeField] [Range(0, 1)] public float apRepairKitValue = 0.20f;
    [Tooltip("Percentage chance of the AP Repair Kit dropping")]
    [SerializeField] [Range(0, 1)] public float apRepairKitDropRate = 0.50f;
    #endregion

    #region Primary Ammo
    [SerializeField] [Range(0, 1)] public float primaryAmmoPackValue = 0.50f;
    [SerializeField] [Range(0, 1)] public float primaryAmmoPackDropRate = 0.20f;
    #endregion

    #region Secondary Ammo
    [SerializeField] [Range(0, 1)] public float secondaryAmmoPackValue = 0.50f;
    [SerializeField] [Range(0, 1)] public float secondaryAmmoPackDropRate = 0.20f;
    #endregion
    #endregion
}

public class ItemDrops : MonoBehaviour
{
    [SerializeField] private Drops itemDrops;
    Item.ItemType droppedItem;
    /// <summary>
    /// Recomputed on every drop from the player's current AP.
    /// </summary>
    float apBoost;
    float primaryAmmoBoost;
    float secondaryAmmoBoost;

    PlayerController player;
    PlayerWeapon primaryWeapon;
    PlayerWeapon secondaryWeapon;

    ItemDropPrefabManager itemDropPrefabManager;
    
    private void Awake()
    {
        player = FindObjectOfType<PlayerController>();
        primaryWeapon = FindObjectOfType<PlayerWeapon>();

        itemDropPrefabManager = FindObjectOfType<ItemDropPrefabManager>();
    }

    /// <summary>
    /// Drops at most one item
    /// </summary>
    public void ItemDrop()
    {
        GameObject pickupPrefab = null;
        droppedItem = Item.ItemType.None;
        float value = 0;

        #region Boosting
        // At or below a quarter of max AP the kit's chance rises by 0.25, e.g. with 200 max AP and
        // 50 current the default 0.5 becomes 0.75.
        if (player.GetCurrentAP() <= player.GetMaxAP() / 4f)
        {
            apBoost = 0.25f;
        }
        else
        {
            apBoost = 0;
        }
        #endregion

        #region Rolling for each drop
        //high priority to ap repair kit
        if (itemDrops.apRepairKit && Random.Range(0f, 1f) <= (itemDrops.apRepairKitDropRate + apBoost))
        {
            // A later type is rolled only when every earlier one was disabled or failed, so with
            // both enabled at defaults primary ammo drops about 0.5 × 0.2 = 0.1 of the time; a
            // chance of 1 or more always succeeds.
            droppedItem = Item.ItemType.ApRepairKit;
            value = itemDrops.apRepairKitValue;
            pickupPrefab = itemDropPrefabManager.apRepairKit;
        }
        else if (itemDrops.primaryAmmoPack && Random.Range(0f, 1f) <= (itemDrops.primaryAmmoPackDropRate + primaryAmmoBoost))
        {
            droppedItem = Item.ItemType.PrimaryAmmoPack;
            value = itemDrops.primaryAmmoPackValue;
            pickupPrefab = itemDropPrefabManager.primaryAmmoPack;
        }
        else if (itemDrops.secondaryAmmoPack && Random.Range(0f, 1f) <= (itemDrops.secondaryAmmoPackDropRate + secondaryAmmoBoost))
        {
            droppedItem = Item.ItemType.SecondaryAmmoPack;
            value = itemDrops.secondaryAmmoPackValue;
            pickupPrefab = itemDropPrefabManager.secondaryAmmoPack;
        }
        #endregion

        if (droppedItem != Item.ItemType.None)
        {
            // Spawns at world height 1 whatever the object's own height.
            Vector3 spawnPoint = new Vector3(gameObject.transform.position.x, 1f, gameObject.transform.position.z);

            var pickup = Instantiate(pickupPrefab, spawnPoint, gameObject.transform.rotation, itemDropPrefabManager.pickupParent.transform);
            pickup.GetComponent<Item>().Initialize(droppedItem, value);
        }
    }
}
