/*
 * Serializable group of FMOD event references with public fields, shown in the inspector under
 * Movement, Combat and UI headings.
 */
using FMODUnity;
using UnityEngine;

[System.Serializable]
class PlayerSoundEvents
{
    //Movement
    [HeaderAttribute("Movement")]
    [SerializeField] public EventReference movement;
    [SerializeField] public EventReference boost;

    //Combat
    [HeaderAttribute("Combat")]
    [SerializeField] public EventReference playerHit;
    [SerializeField] public EventReference playerDeath;
    [SerializeField] public EventReference playerShieldHit;

    [Space(10)]
    //UI
    [HeaderAttribute("UI")]
    [SerializeField] public EventReference healthCritical;
    [SerializeField] public EventReference boostReset;
}
