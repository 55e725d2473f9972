/*
 * A pickup of one type whose value is a fraction of the player's maximum. It applies on player
 * contact, but only when it helps: AP below maximum, or that weapon's ammo below maximum.
 * Otherwise the pickup stays in the world.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    [SerializeField] ItemType type;
    [Range(0, 1)]
    [SerializeField] private float value;

    PlayerController player;
    bool pickedUp;

    public enum ItemType
    {
        None,
        ApRepairKit,
        PrimaryAmmoPack,
        SecondaryAmmoPack
    }
    
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
    }

    /// <summary>
    /// Called by ItemDrops right after instantiation to replace the prefab's inspector values.
    /// </summary>
    public void Initialize(ItemType type, float value)
    {
        this.type = type;
        this.value = value;
    }
    
    void Update()
    {
        // Destruction is deferred to the next Update after pickup.
        if (pickedUp)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (type == ItemType.ApRepairKit && player.GetCurrentAP() < player.GetMaxAP())
            {
                // E.g. value 0.2 with 200 max AP repairs 40.
                player.RepairDamage(player.GetMaxAP() * value);
                pickedUp = true;
            }
            else if (type == ItemType.PrimaryAmmoPack && player.primaryWeapon.CurrentAmmunition < player.primaryWeapon.MaximumAmmunition)
            {
                // The amount is rounded to whole rounds, e.g. 0.5 of a 90-round maximum gives 45.
                player.primaryWeapon.ReplenishAmmo(Mathf.RoundToInt(player.primaryWeapon.MaximumAmmunition * value));
                player.hasNotPickedUpAmmo = false;
                pickedUp = true;
            }
            else if (type == ItemType.SecondaryAmmoPack && player.secondaryWeapon.CurrentAmmunition < player.secondaryWeapon.MaximumAmmunition)
            {
                player.secondaryWeapon.ReplenishAmmo(Mathf.RoundToInt(player.secondaryWeapon.MaximumAmmunition * value));
                player.hasNotPickedUpAmmo = false;
                pickedUp = true;
            }
        }
    }
}
