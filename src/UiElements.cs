/*
 * Refreshes the HUD text every frame from the player and objective manager found in Awake. It
 * shows ammunition for each weapon, armour, the current objective's name, a timer and the speed.
 * The secondary weapon fills the left slot and the primary weapon the right.
 */
using UnityEngine;
using TMPro;

public class UiElements : MonoBehaviour
{
    [Header("UI References")]
    [SerializeField] private GameObject leftWeaponUI;
    [SerializeField] private GameObject rightWeaponUI;
    [Space(5)]
    [SerializeField] private GameObject apUI;
    [Space(5)]
    [SerializeField] private GameObject currentObjectiveUI;
    [SerializeField] private GameObject timerUI;
    [SerializeField] private GameObject speedUI;

    PlayerController player;
    ObjectiveManager objectiveManager;

    private void Awake()
    {
        player = FindObjectOfType<PlayerController>();
        objectiveManager = FindObjectOfType<ObjectiveManager>();
    }
    void Update()
    {
        int currentAmmoLeft = player.secondaryWeapon.CurrentAmmunition;
        int maxAmmoLeft = player.secondaryWeapon.MaximumAmmunition;

        leftWeaponUI.GetComponent<TextMeshProUGUI>().SetText(currentAmmoLeft.ToString() + "/" + maxAmmoLeft.ToString());

        int currentAmmoRight = player.primaryWeapon.CurrentAmmunition;
        int maxAmmoRight = player.primaryWeapon.MaximumAmmunition;

        rightWeaponUI.GetComponent<TextMeshProUGUI>().SetText(currentAmmoRight.ToString() + "/" + maxAmmoRight.ToString());

        float currentAp = player.GetCurrentAP();
        float maxAp = player.GetMaxAP();

        apUI.GetComponent<TextMeshProUGUI>().SetText(currentAp.ToString() + "/" + maxAp.ToString());

        string objectiveString = objectiveManager.GetCurrentObjective().ObjectiveName;

        currentObjectiveUI.GetComponent<TextMeshProUGUI>().SetText(objectiveString);

        // Rounds to hundredths first, for example 125.368 becomes 125.37.
        float time = Mathf.Round(objectiveManager.GetTimer() * 100) / 100;
        // For example, 125.37 seconds shows as 02:05.37, and 59.999 carries over to 01:00.00.
        float minutes = Mathf.FloorToInt(time / 60);
        float seconds = Mathf.FloorToInt(time % 60);
        // The fractional part times 100, for example 0.37 becomes 37. The format string rounds
        // away any float residue.
        float hundredths = (time % 1) * 100;

        timerUI.GetComponent<TextMeshProUGUI>().SetText(string.Format("{0:00}:{1:00}.{2:00}", minutes, seconds, hundredths));

        // One decimal place, for example 12.345 shows as 12.3 m/s.
        string speed = player.Speed.ToString("0.0");

        speedUI.GetComponent<TextMeshProUGUI>().SetText(speed + " m/s");
    }

    
}
