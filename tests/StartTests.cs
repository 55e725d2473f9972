/*
 * Checks the game's cold start: totals loaded from a saved globalStats.json, the persistent
 * managers kept once across menu reloads, and a first start with no Data folder.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    /// <summary>
    /// Takes five space-separated integers in the order killed, destroyed, deaths, secrets,
    /// sorties, and writes them as globalStats.json fields.
    /// </summary>
    void SaveTotals(string totals)
    {
        string[] n = totals.Split(' ');
        Save("globalStats.json", "{\"i_EnemiesKilled\":" + n[0] + ",\"i_ObjectsDestroyed\":" + n[1] + ",\"i_PlayerDeaths\":"
            + n[2] + ",\"i_SecretsFound\":" + n[3] + ",\"i_SortiesComplete\":" + n[4] + "}");
    }

    [Fact]
    public void MainMenuLoadsTheSavedTotalsAndKeepsEachManagerOnce()
    {
        SaveTotals("7 3 2 1 4");
        // Printed keeps growing across the test, so only output after this mark belongs to the
        // fresh start.
        int mark = Printed.Length;
        Engine.Reset();
        Game.Start();
        string started = Printed.Substring(mark);
        Assert.Contains("[Steam] Init", started);
        Assert.Contains("Loaded!", started);
        Assert.Contains("[Scene] 000 MainMenu loaded", started);

        // The new totals on disk must be ignored by a reload, because the stats manager kept from
        // startup does not read the file again.
        SaveTotals("9 9 9 9 9");
        SceneManager.LoadSceneAsync("000 MainMenu");
        string reloaded = Run("wait 0.1");

        Assert.Contains("[Scene] 000 MainMenu loaded", reloaded);
        Assert.DoesNotContain("[Steam] Init", reloaded);
        Assert.Single(Object.FindObjectsOfType<SteamManager>());
        Assert.Single(Object.FindObjectsOfType<AchievementManager>());
        Assert.Single(Object.FindObjectsOfType<SettingsManager>());
        Assert.Single(Object.FindObjectsOfType<LocalizationManager>());
        Assert.Single(Object.FindObjectsOfType<PersistentPlayerData>());
        GlobalStatsManager stats = Object.FindObjectsOfType<GlobalStatsManager>().Single();
        Assert.Same(GlobalStatsManager.instance, stats);
        // The totals are still the first save's values, 7 3 2 1 4, not the 9s written later.
        Assert.Equal(new[] { 7, 3, 2, 1, 4 }, new[] { stats.EnemiesKilled, stats.ObjectsDestroyed, stats.PlayerDeaths, stats.SecretsFound, stats.SortiesComplete });
    }

    /// <summary>
    /// With no Data/ at all, the stats start at zero and the sortie screen shows its own values.
    /// </summary>
    [Fact]
    public void TheFirstStartBeforeAnySaveBeginsAtZeroAndOpensTheSortieScreen()
    {
        // Deletes the whole Data folder recursively, so startup finds no saved stats at all.
        System.IO.Directory.Delete(System.IO.Path.Combine(folder, "Data"), true);
        int mark = Printed.Length;
        Engine.Reset();
        Game.Start();
        string shown = Run("click SortieButton", "click SortieSelectButton", "show");
        Assert.DoesNotContain("Exception", Printed.Substring(mark));
        Assert.Equal(0, GlobalStatsManager.instance.EnemiesKilled);
        // With no save, the sortie info shows a 03:00.00 par time and a 00:00.00 best time.
        Assert.Contains("text InfoParTime: 03:00.00\ntext InfoBestTime: 00:00.00\n", shown);
    }
}
