/*
 * Keeps one persistent holder of the player's chosen mech and primary and secondary weapons, so
 * the selections made in menus stay available after scene loads. A later copy in a loaded scene
 * destroys itself, so its serialized values are discarded in favour of the first instance.
 */
using UnityEngine;

public class PersistentPlayerData : MonoBehaviour
{
    public static PersistentPlayerData instance;

    [SerializeField] PlayerStats mech;
    [SerializeField] WeaponStats primaryWeapon;
    [SerializeField] WeaponStats secondaryWeapon;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        else
        {
            Destroy(gameObject);
        }
    }

    public PlayerStats Mech { get { return mech; } set { mech = value; } }
    public WeaponStats PrimaryWeapon { get { return primaryWeapon; } set { primaryWeapon = value; } }
    public WeaponStats SecondaryWeapon { get { return secondaryWeapon; } set { secondaryWeapon = value; } }
}
