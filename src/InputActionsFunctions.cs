/*
 * Declares a serializable holder of player tuning defaults, covering armour, base speed,
 * acceleration time and boost multiplier, invincibility and cooldown, along with a component class
 * that has no members.
 */
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The Serializable attribute lets Unity show and save these values when the class is used as a
/// field of a component.
/// </summary>
[System.Serializable]
class PlayerValues
{
    [SerializeField] public float armourPointsCurrent = 1000;
    [SerializeField] public float armourPointsMax = 1000;
    [SerializeField] public float baseSpeed = 10;
    [SerializeField] public float timeToReachMaxSpeed = .2f;
    [SerializeField] public float boostSpeedMultiplier = 5;
    [SerializeField] public float boostInvincibleTime = .3f;
    [SerializeField] public float boostCooldown = 3;
}

public class InputActionsFunctions : MonoBehaviour
{

}
