/*
 * Serializable bundle of scene references and settings that PlayerController reaches through
 * uiAndMisc. It covers aim raycast ground, death screen timing, armour and boost bars, damage
 * text, the pause menu and the stats manager.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Rendering;

[System.Serializable]
class PlayerUiMisc
{
    [Space(10)]
    [SerializeField] private LayerMask groundMask;
    [SerializeField] private GameObject deathScreen;
    public ApBar apBar;
    public BoostBar boostBar;
    /// <summary>
    /// Seconds that Dead waits before showing deathScreen.
    /// </summary>
    [SerializeField] private float timeToDeathScreen = 3;
    [SerializeField] private TextMeshProUGUI damageText;

    [Space(10)]
    [SerializeField] public MenuButtonFunctions MBF;
    [SerializeField] public GlobalStatsManager GSM;

    public float TimeToDeathScreen
    {
        get { return timeToDeathScreen; }
        set { timeToDeathScreen = value; }
    }
    public LayerMask GroundMask
    {
        get { return groundMask; }
        set { groundMask = value; }
    }
    public GameObject DeathScreen
    {
        get { return deathScreen; }
        set { deathScreen = value; }
    }
    public TextMeshProUGUI DamageText
    {
        get { return damageText; }
        set { damageText = value; }
    }
}
