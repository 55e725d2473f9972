/*
 * Editor-created asset holding one mech's name, model, armour, speed and boost tuning values.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "Mechdivers Stats/Player Stats")]
public class PlayerStats : ScriptableObject
{
    public string mechName;
    public GameObject mechModel;

    public float maximumArmourPoints;
    public float baseSpeed;
    public float timeToReachMaxSpeed;
    public float boostSpeedMultiplier;
    public float boostInvincibleTime;
    public float boostCooldownTime;



}
