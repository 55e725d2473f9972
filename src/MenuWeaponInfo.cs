/*
 * Fills a menu entry's text fields from a weapon stats asset and, while the pointer hovers over
 * it, shows a preview model of that weapon. Some fields combine values: burst weapons show damage
 * per shot times shots per burst, and weapons with a second projectile speed show both speeds. The
 * hover methods manage one preview instance under a preview parent.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UIElements;

public class MenuWeaponInfo : MonoBehaviour
{
    [SerializeField] WeaponStats weapon;

    [SerializeField] TextMeshProUGUI weaponName;
    [SerializeField] TextMeshProUGUI projectileType;
    [SerializeField] TextMeshProUGUI attackPower;
    [SerializeField] TextMeshProUGUI firingType;
    [SerializeField] TextMeshProUGUI projectileSpeed;
    [SerializeField] TextMeshProUGUI totalRounds;
    [SerializeField] TextMeshProUGUI firingCooldown;
    [SerializeField] TextMeshProUGUI blastRadius;


    [Header("Preview")]
    [SerializeField] GameObject parentForModel;
    GameObject weaponModel;


    private void Start()
    {
        weaponName.text = weapon.weaponName;
        projectileType.text = weapon.projectileType.ToString();
        attackPower.text = weapon.projectileDamage.ToString();

        // For burst fire, damage reads as damage per bullet times bullets per burst, for example
        // 20 and 3 display as "20x3".
        if (weapon.firingType is PlayerWeapon.FiringType.Burst)
        {
            attackPower.text += "x" + weapon.bulletsPerBurst.ToString();
        }

        firingType.text = weapon.firingType.ToString();

        projectileSpeed.text = weapon.projectileSpeed.ToString();

        // A second speed of zero or less means none, so only the first speed is shown; otherwise,
        // for example, 40 and 80 display as "40/80".
        if (weapon.projectileSecondSpeed > 0)
            projectileSpeed.text += "/" + weapon.projectileSecondSpeed.ToString();

        totalRounds.text = weapon.maximumAmmunition.ToString();

        firingCooldown.text = weapon.cooldownTriggerPull.ToString();

        blastRadius.text = weapon.splashRange.ToString();
    }

    public void HoverEnterBehaviour()
    {
        // Removes a preview left over from an earlier enter, so at most one model exists.
        if (weaponModel != null)
        {
            Destroy(weaponModel);
        }

        GameObject model = Instantiate(weapon.weaponModel, parentForModel.transform);
        // Centres the model on the preview parent and gives it the world identity rotation.
        model.transform.localPosition = Vector3.zero;
        model.transform.rotation = Quaternion.identity;


        weaponModel = model;
    }

    public void HoverExitBehaviour()
    {
        Destroy(weaponModel);
    }
}
