/*
 * Drives the main menu with typed commands from the start of the game and checks what it prints
 * and shows. The tests cover menu moves and their sounds, hover events, loadout choices, saved
 * sortie and stats data, settings that reach FMOD, vsync, locale and Steam, and launching,
 * quitting and the menu stack. Save writes a file before the menu that shows it is opened, and the
 * stats test restarts the game after writing.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The main menu's jobs, played with typed commands from the start.
/// </summary>
public class MainMenuTests : GameTest
{
    /// <summary>
    /// Only the press; every use below is followed by "release Cancel".
    /// </summary>
    const string Cancel = "press Cancel";

    [Fact]
    public void MenusOpenWithTheirFirstButtonAndCancelGoesBack()
    {
        string sortie = Run("click SortieButton", "show");
        // Opening a menu plays the forward sound and then the mouseover sound of its first button,
        // which is left selected.
        Assert.Contains("[FMOD] event:/UI/menu_forward\n[FMOD] event:/UI/menu_mouseover", sortie);
        Assert.Contains("selected: SortieSelectButton", sortie);
        Assert.Contains("text SortieMenuTitle", sortie);
        Assert.DoesNotContain("text MainMenuTitle", sortie);

        // Cancel returns to the main menu and plays the back sound.
        string back = Run(Cancel, "release Cancel", "show");
        Assert.Contains("[FMOD] event:/UI/menu_back", back);
        Assert.Contains("text MainMenuTitle", back);
        Assert.DoesNotContain("text SortieMenuTitle", back);

        string stats = Run("click StatsButton", "show");
        Assert.Contains("[FMOD] event:/UI/menu_forward\n[FMOD] event:/UI/menu_mouseover", stats);
        Assert.Contains("selected: StatsRefreshButton", stats);
        Run(Cancel, "release Cancel");
        string settings = Run("click SettingsButton", "show");
        Assert.Contains("[FMOD] event:/UI/menu_forward\n[FMOD] event:/UI/menu_mouseover", settings);
        Assert.Contains("selected: MasterVolumeSlider", settings);
    }

    [Fact]
    public void HoverPlaysItsSoundAndRunsItsEvents()
    {
        Run("click SortieButton", "click LoadoutButton");
        // Hovering BulwarkButton plays the mouseover sound and shows the mech's model at (-3, 0,
        // 0); hovering the title hides it and plays nothing.
        string enter = Run("hover BulwarkButton", "show");
        Assert.Contains("[FMOD] event:/UI/menu_mouseover", enter);
        Assert.Contains("object Bulwark Model(Clone) at (-3.00, 0.00, 0.00)", enter);

        string exit = Run("hover LoadoutMenuTitle", "show");
        Assert.DoesNotContain("[FMOD]", exit);
        Assert.DoesNotContain("Bulwark Model", exit);
        // A primary weapon button shows and hides its model in the same way.
        Assert.Contains("object Machine Gun Model(Clone)", Run("hover PrimaryMachineGunButton", "show"));
        Assert.DoesNotContain("Machine Gun Model", Run("hover LoadoutMenuTitle", "show"));
    }

    [Fact]
    public void LoadoutShowsEachChoiceAndTakesIt()
    {
        string shown = Run("click SortieButton", "click LoadoutButton", "hover SecondaryMissilePodButton", "show");
        // Values such as "20x3" and "30/60" are the game's own formatting of the weapon data.
        foreach (string line in new[] { "StrikerMechName: Striker", "StrikerArmourPoints: 1000", "StrikerBaseSpeed: 10",
            "StrikerBoostSpeedMultiplier: 5", "StrikerBoostInvinciblityTime: 0.3", "StrikerBoostCooldownTime: 3",
            "BulwarkArmourPoints: 1500", "PrimaryBurstGunAttackPower: 20x3", "PrimaryBurstGunFiringType: Burst",
            "PrimaryBurstGunProjectileSpeed: 50", "SecondaryMissilePodWeaponName: Missile Pod",
            "SecondaryMissilePodProjectileType: Missile", "SecondaryMissilePodAttackPower: 100",
            "SecondaryMissilePodProjectileSpeed: 30/60", "SecondaryMissilePodTotalRounds: 12",
            "SecondaryMissilePodFiringCooldown: 1", "SecondaryMissilePodBlastRadius: 5" })
        {
            // The trailing newline stops a longer value from matching, such as 10 matching 100.
            Assert.Contains("text " + line + "\n", shown);
        }
        // Weapon models appear at (3, 0, 0), on the other side from the mech model at (-3, 0, 0).
        Assert.Contains("object Missile Pod Model(Clone) at (3.00, 0.00, 0.00)", shown);

        // Exactly one selectmech sound and two selectweapon sounds; carriage returns are removed
        // before comparing.
        string chosen = Run("click BulwarkButton", "click PrimaryMachineGunButton", "click SecondaryBurstGunButton");
        Assert.Equal("[FMOD] event:/UI/menu_selectmech\n[FMOD] event:/UI/menu_selectweapon\n[FMOD] event:/UI/menu_selectweapon\n",
            chosen.Replace("\r", ""));
        PersistentPlayerData data = PersistentPlayerData.instance;
        // The three choices are held in PersistentPlayerData.
        Assert.Equal(("Bulwark", "Machine Gun", "Burst Gun"), (data.Mech.mechName, data.PrimaryWeapon.weaponName, data.SecondaryWeapon.weaponName));
    }

    [Fact]
    public void SortieSelectShowsTheSavedSortie()
    {
        // A best time of 125.5 s shows as 02:05.50, next to a par time of 03:00.00.
        Save("sortieData0.json", "{\"s_sortieName\":\"Ridge Run\",\"i_sortieIndex\":0,\"b_unlocked\":true,\"f_bestTime\":125.5,\"i_secretsFound\":2}");
        string shown = Run("click SortieButton", "click SortieSelectButton", "show");
        Assert.Contains("text InfoSortieName: Ridge Run\ntext InfoParTime: 03:00.00\ntext InfoBestTime: 02:05.50\n", shown);
        Assert.Contains("text InfoSecretsFound: 2\n", shown);

        // Opening it again refreshes the listed sorties from the save.
        Save("sortieData0.json", "{\"s_sortieName\":\"Ridge Run\",\"i_sortieIndex\":0,\"b_unlocked\":true,\"f_bestTime\":99,\"i_secretsFound\":3}");
        // Reopening SortieSelect re-reads the file: Sortie1, the object for sortieData0.json, now
        // holds 99 and 3.
        Run(Cancel, "release Cancel", "click SortieSelectButton");
        Assert.Equal((99f, 3), (Find<SortieData>("Sortie1").BestTime, Find<SortieData>("Sortie1").SecretsFound));
    }

    [Fact]
    public void StatsShowTheSavedTotals()
    {
        Save("globalStats.json", "{\"i_EnemiesKilled\":12,\"i_ObjectsDestroyed\":5,\"i_PlayerDeaths\":3,\"i_SecretsFound\":1,\"i_SortiesComplete\":4}");
        // The engine is reset and the game restarted after writing the file, and the stats menu
        // then shows the written totals.
        Engine.Reset();
        Game.Start();
        string shown = Run("click StatsButton", "show");
        Assert.Contains("text TotalEnemiesKilled: 12\ntext TotalObjectsDestroyed: 5\ntext TotalPlayerDeaths: 3\n"
            + "text TotalSecretsFound: 1\ntext TotalSortiesComplete: 4\n", shown);
    }

    [Fact]
    public void SettingsReachFmodQualityLocalesAndSteam()
    {
        // The two arrays pair by index, so the NPC slider sets the enemies parameter. Slider i is
        // set to 0.(i+1), from 0.1 for Master to 0.8 for UI, and each move must print exactly one
        // FMOD line.
        string[] sliders = { "Master", "Music", "Ambience", "Environment", "Interactable", "NPC", "Player", "UI" };
        string[] parameters = { "master", "music", "ambience", "environment", "interactable", "enemies", "player", "ui" };
        Run("click SettingsButton");
        for (int i = 0; i < 8; i++)
        {
            Assert.Equal("[FMOD] " + parameters[i] + "_volume = 0." + (i + 1) + "\n", Run("slider " + sliders[i] + "VolumeSlider 0." + (i + 1)));
        }
        string set = Run("click SpeakerSurroundButton", "click SpeakerStereoButton", "click VSyncToggle", "click FrenchButton", "show");
        // Surround and then Stereo print speaker_options 1 and then 0.
        Assert.Contains("[FMOD] speaker_options = 1\n[FMOD] speaker_options = 0\n", set);
        // One VSync click takes it from 1 to 0; the second click below brings it back to 1.
        Assert.Contains("vsync: 0 | locale: French", set);
        Assert.Contains("vsync: 1 | locale: English", Run("click VSyncToggle", "click EnglishButton", "show"));
        // Wiping prints, in this order, a Steam reset that includes achievements, a store and a
        // request of the stats.
        Assert.Contains("[Steam] ResetAll (with achievements)\n[Steam] StoreStats\n[Steam] RequestCurrentStats", Run("click WipeStatsButton"));

        // After a trip into the sortie and back, the sliders still hold their values, and only one
        // SettingsManager exists.
        Run(Cancel, "release Cancel", "click SortieButton", "click LaunchButton", "press Pause", "click QuitToMenuButton");
        string reloaded = Run("click SettingsButton", "show");
        for (int i = 0; i < 8; i++)
        {
            Assert.Contains("slider " + sliders[i] + "VolumeSlider: 0." + (i + 1) + "\n", reloaded);
        }
        Assert.Single(UnityEngine.Object.FindObjectsOfType<SettingsManager>());
    }

    [Fact]
    public void LaunchLoadsTheSortieWithTheLoadout()
    {
        GlobalStatsManager stats = GlobalStatsManager.instance;
        // The timer is running and the sortie counters are set to 1, 2, 3 and 4 before the launch.
        stats.ResumeTimer();
        (stats.EnemiesKilledCurrentSortie, stats.ObjectsDestroyedCurrentSortie, stats.PlayerDeathsCurrentSortie, stats.SecretsFoundCurrentSortie) = (1, 2, 3, 4);
        string launched = Run("click SortieButton", "click LoadoutButton", "click BulwarkButton", "click SecondaryMachineGunButton",
            Cancel, "release Cancel", "wait 1", "click LaunchButton", "wait 0.1");
        // Had the timer kept running through the earlier 1 s wait, it would read at least 1.1. A
        // value from 0.05 to 0.2 shows it restarted at launch, and the counters are back to 0.
        Assert.InRange(stats.GetTimer(), 0.05f, 0.2f);
        Assert.Equal((0, 0, 0, 0), (stats.EnemiesKilledCurrentSortie, stats.ObjectsDestroyedCurrentSortie, stats.PlayerDeathsCurrentSortie, stats.SecretsFoundCurrentSortie));
        Assert.Contains("[FMOD] event:/UI/menu_playgame\n", launched);
        Assert.Contains("[Scene] 001 Sortie loaded", launched);
        Assert.Equal("001 Sortie", SceneManager.GetActiveScene().name);
        // The primary is still the Burst Gun, which was not changed here, and the Machine Gun is
        // the secondary.
        Assert.Equal(("Bulwark", "Burst Gun", "Machine Gun"), (PersistentPlayerData.instance.Mech.mechName,
            PersistentPlayerData.instance.PrimaryWeapon.weaponName, PersistentPlayerData.instance.SecondaryWeapon.weaponName));
    }

    [Fact]
    public void QuitShutsSteamDownAndEnds()
    {
        // QuitGame shuts Steam down, then quitting disables SteamManager, which does it again.
        Assert.Equal(2, Run("click QuitButton").Split("[Steam] Shutdown").Length - 1);
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void CancelAtTheMainMenuDoesNothing()
    {
        // With only the main menu open, Cancel plays no sound and the main menu stays.
        string shown = Run(Cancel, "release Cancel", "show");
        Assert.DoesNotContain("[FMOD]", shown);
        Assert.Contains("text MainMenuTitle", shown);
    }

    [Fact]
    public void PopLeavesTheMainMenuBeneathTwoMenus()
    {
        Run("click SortieButton", "click LoadoutButton");
        MenuManager menus = Find<MenuManager>("MenuManager");
        // After this direct Pop, Cancel plays no back sound and the Loadout title still shows; a
        // second direct Pop throws InvalidOperationException.
        menus.Pop();
        string shown = Run(Cancel, "release Cancel", "show");
        Assert.DoesNotContain("menu_back", shown);
        Assert.Contains("text LoadoutMenuTitle", shown);
        Assert.Throws<InvalidOperationException>(() => menus.Pop());
    }
}
