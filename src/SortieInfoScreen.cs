/*
 * Fills the sortie info panel on Awake. It loads the linked SortieData from its save file, then
 * shows the sortie's name, its par and best times as mm:ss.hh, and its secret count. The load has
 * to come first, or the panel shows only the values set on the object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SortieInfoScreen : MonoBehaviour
{
    [SerializeField] private SortieData sortieData;

    [SerializeField] private TextMeshProUGUI sortieNameText;
    [SerializeField] private TextMeshProUGUI parTimeText;
    [SerializeField] private TextMeshProUGUI bestTimeText;
    [SerializeField] private TextMeshProUGUI secretsText;
    [SerializeField] private TextMeshProUGUI secretsFoundText;
    [SerializeField] private bool isUnlocked;

    private void Awake()
    {
        sortieData.LoadSortieData();
        sortieNameText.text = sortieData.SortieName;

        // Rounded to hundredths first, so 59.999 s carries over and shows as 01:00.00.
        float timeInSeconds = Mathf.Round(sortieData.ParTime * 100) / 100;
        float minutes = Mathf.FloorToInt(timeInSeconds / 60);
        float seconds = Mathf.FloorToInt(timeInSeconds % 60);
        // 185.25 s gives 03:05.25.
        float hundredths = (timeInSeconds % 1) * 100;
        parTimeText.text = string.Format("{0:00}:{1:00}.{2:00}", minutes, seconds, hundredths);

        // Uses the same formatting as the par time, so a best time of 0, meaning none saved, shows
        // as 00:00.00.
        float bestTimeInSeconds = Mathf.Round(sortieData.BestTime * 100) / 100;
        float bestMinutes = Mathf.FloorToInt(bestTimeInSeconds / 60);
        float bestSeconds = Mathf.FloorToInt(bestTimeInSeconds % 60);
        float bestHundredths = (bestTimeInSeconds % 1) * 100;
        bestTimeText.text = string.Format("{0:00}:{1:00}.{2:00}", bestMinutes, bestSeconds, bestHundredths);

        secretsFoundText.text = sortieData.SecretsFound.ToString();
    }
}
