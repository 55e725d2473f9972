/*
 * Writes GlobalStatsManager counters into TextMeshPro labels. UpdateStats fills the lifetime
 * totals and UpdateStatsCurrentSortie fills the current sortie's counts. Neither method runs on
 * its own: each call looks the manager up again and shows the values as of that moment, so the
 * labels only change when one of these methods is called.
 */
using UnityEngine;
using TMPro;

public class StatsMenu : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI enemiesKilledText;
    [SerializeField] private TextMeshProUGUI objectsDestroyedText;
    [SerializeField] private TextMeshProUGUI playerDeathsText;
    [SerializeField] private TextMeshProUGUI secretsFoundText;
    [SerializeField] private TextMeshProUGUI sortiesCompleteText;

    [Space(10)]
    [SerializeField] private TextMeshProUGUI enemiesKilledCurrentSortieText;
    [SerializeField] private TextMeshProUGUI objectsDestroyedCurrentSortieText;
    [SerializeField] private TextMeshProUGUI playerDeathsCurrentSortieText;
    [SerializeField] private TextMeshProUGUI secretsFoundCurrentSortieText;

    public void UpdateStats()
    {
        // The manager is searched for on each call rather than cached, and with no
        // GlobalStatsManager in the scene this is null and the next line throws.
        GlobalStatsManager globalStats = FindObjectOfType<GlobalStatsManager>();
        enemiesKilledText.text = globalStats.EnemiesKilled.ToString();
        objectsDestroyedText.text = globalStats.ObjectsDestroyed.ToString();
        playerDeathsText.text = globalStats.PlayerDeaths.ToString();
        secretsFoundText.text = globalStats.SecretsFound.ToString();
        sortiesCompleteText.text = globalStats.SortiesComplete.ToString();
    }

    public void UpdateStatsCurrentSortie()
    {
        // There are four per-sortie counters, with no current-sortie label for completed sorties.
        GlobalStatsManager globalStats = FindObjectOfType<GlobalStatsManager>();
        enemiesKilledCurrentSortieText.text = globalStats.EnemiesKilledCurrentSortie.ToString();
        objectsDestroyedCurrentSortieText.text = globalStats.ObjectsDestroyedCurrentSortie.ToString();
        playerDeathsCurrentSortieText.text = globalStats.PlayerDeathsCurrentSortie.ToString();
        secretsFoundCurrentSortieText.text = globalStats.SecretsFoundCurrentSortie.ToString();
    }
}
