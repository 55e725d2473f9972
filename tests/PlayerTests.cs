/*
 * Drives a launched sortie through text commands and checks the player's movement, boost, aim,
 * weapons, HUD, pause menu and tools. Launch goes from the main menu into the sortie scene,
 * optionally clicking loadout buttons first. Each test then sends input commands through Run and
 * reads back its printed output, often the last value of a HUD line taken with Last. Scene objects
 * are found fresh through the Player and Shots properties, so they always reflect the scene that
 * is currently loaded.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>
/// The player's mech, its weapons, the HUD, the pause menu and the tools, from the main
/// menu's Launch.
/// </summary>
public class PlayerTests : GameTest
{
    /// <summary>
    /// Looked up on each access, so after a restart or relaunch it returns the new scene's
    /// controller.
    /// </summary>
    static PlayerController Player => UnityEngine.Object.FindObjectOfType<PlayerController>();

    /// <summary>
    /// Includes only active bullets and missiles, so its length counts the shots currently in
    /// flight.
    /// </summary>
    static BulletController[] Shots => UnityEngine.Object.FindObjectsOfType<BulletController>();

    /// <summary>
    /// Sortie, the loadout clicks if any, back, Launch.
    /// </summary>
    string Launch(params string[] loadout)
    {
        // With no loadout arguments the Loadout screen is never opened, and the sortie keeps its
        // placeholder mech and weapons.
        Run("click SortieButton");
        if (loadout.Length > 0)
        {
            Run("click LoadoutButton");
            Run(loadout);
            // Pressing and releasing Cancel leaves the loadout screen so that LaunchButton can be
            // clicked.
            Run("press Cancel", "release Cancel");
        }
        return Run("click LaunchButton", "wait 0.1");
    }

    [Fact]
    public void MoveEasesToFullSpeedAndTheCameraFollows()
    {
        Assert.Contains("[Scene] 001 Sortie loaded", Launch());
        // Initial movement reaches full speed at once: one 1/60 s step at 10 m/s moves z by
        // -10/60, about -0.167.
        Player.movementType = PlayerController.MovementType.Initial;
        Assert.Equal("10.0 m/s", Last(Run("move 0 -1", "show"), "text SpeedText:"));
        Assert.Equal(-10f / 60, Player.transform.position.z, 3);

        // Revised movement eases in, showing 1.3 m/s on the first step and 10 m/s after 0.5 s. The
        // z value stays at -10/60 because the second move runs only along x.
        Player.movementType = PlayerController.MovementType.Revised;
        Assert.Equal("1.3 m/s", Last(Run("move -1 0", "show"), "text SpeedText:"));
        Assert.Equal("10.0 m/s", Last(Run("wait 0.5", "show"), "text SpeedText:"));
        Vector3 at = Player.transform.position;
        // Half a second of eased movement to the left travels more than 4 units while height stays
        // at 0.
        Assert.True(at.x < -4 && at.y == 0);
        Assert.Equal(-10f / 60, at.z, 3);
        Assert.True(Camera.main.transform.position.x < -2);
    }

    [Fact]
    public void BoostMultipliesTheSpeedAndWaitsForItsCooldown()
    {
        Launch();
        Run("move -1 0", "wait 0.5");
        // Boosting from 10 m/s shows 50 m/s, five times the base speed.
        string boosted = Run("press Boost", "wait 0.05", "show");
        Assert.Contains("[FMOD] event:/Player/boost\n", boosted);
        Assert.Equal("50.0 m/s", Last(boosted, "text SpeedText:"));
        string after = Run("wait 0.3", "show");
        Assert.Equal("10.0 m/s", Last(after, "text SpeedText:"));
        // About 0.35 s after the boost, the speed is back to 10 m/s and the boost slider shows
        // 0.12.
        Assert.Equal("0.12", Last(after, "slider BoostSlider:"));

        // Held, it boosts again only once the cooldown has ended with the reset sound.
        Assert.DoesNotContain("Player/boost", Run("wait 2.5"));
        // The reset sound comes between about 2.85 s and 3.15 s after the first boost, and the
        // held key boosts again right after it.
        string reset = Run("wait 0.3", "show");
        Assert.Matches("boost_reset\n(.|\n)*event:/Player/boost\n", reset);
        Assert.Equal("50.0 m/s", Last(reset, "text SpeedText:"));
    }

    [Fact]
    public void AimFollowsTheCursorAndTheStick()
    {
        Launch();
        // At the centre of a 1920×1080 screen, the aim object sits straight ahead of the mech at
        // (0, 1, 1.55).
        string shown = Run("cursor 960 540", "show");
        Assert.Equal("reticle at (960.00, 540.00, 0.00)", Last(shown, "image Reticle:"));
        Assert.Equal("(0.00, 1.00, 1.55)", Last(shown, "object AimObject at"));

        Transform model = Find<Transform>("PlayerModelParent"), aim = Find<Transform>("AimObject");
        // The side argument is +1 for right and -1 for left. The aim must lie more than 4 units to
        // that side, and the model's forward direction must match the direction to the aim within
        // 0.001.
        void FacesAim(float side)
        {
            Assert.True(side * (aim.position.x - model.position.x) > 4);
            Assert.True(Vector3.Distance(model.forward, (aim.position - model.position).normalized) < 0.001f);
        }
        Run("cursor 1500 540");
        FacesAim(1);

        // The stick carries on from the cursor, and the cursor from the stick.
        shown = Run("stick -1 0", "wait 1.5", "show");
        // Holding the stick for 1.5 s moves the reticle from x 1500 to about 741.67.
        Assert.StartsWith("reticle at (741.67", Last(shown, "image Reticle:"));
        FacesAim(-1);
        Run("cursor 100 100");
        // The cursor command afterwards does not pull the mouse away from the stick's position.
        // Mouse x still reads 741.7 to one decimal.
        Assert.Equal(741.7f, Mouse.current.position.ReadValue().x, 1);
    }

    [Fact]
    public void WeaponsFireBulletsAndMissilesFromThePool()
    {
        Launch();
        // A y of 363 aims above the screen centre. The right weapon fires three rounds in 0.2 s,
        // which takes ammo from 120 to 117.
        string burst = Run("cursor 960 363", "press FireRight", "wait 0.2", "show");
        Assert.Equal("117/120", Last(burst, "text RightWeaponText:"));
        Vector3[] before = Shots.Select(b => b.transform.position).ToArray();
        Run("wait 0.1");
        Vector3[] after = Shots.Select(b => b.transform.position).ToArray();
        Assert.Equal(3, after.Length);
        Assert.All(after, p => Assert.Equal(1f, p.y));
        // Between the two snapshots each round travels 50·6/60 = 5 units, at 50 units per second
        // over six 1/60 s steps, checked to one decimal.
        Assert.All(before.Zip(after), p => Assert.Equal(50f * 6 / 60, Vector3.Distance(p.First, p.Second), 1));

        // The missile climbs to height 10, dives onto the aim point and its splash reaches the mech.
        Run("wait 8");
        Vector3 target = Find<Transform>("AimObject").position;
        string fired = Run("press FireLeft");
        Assert.Contains("Missile Pod says \"BANG!\"", fired);
        BulletController missile = Shots.Single();
        float top = 0;
        // Steps about 1 s in 0.017 s frames, recording the missile's highest y until it
        // deactivates on impact.
        for (int i = 0; i < 60 && missile.gameObject.activeSelf; i++)
        {
            top = Math.Max(top, missile.transform.position.y);
            Run("wait 0.017");
        }
        Assert.Equal(10, top, 3);
        Assert.Contains("Bullet hit target", Printed);
        // Splash damage falls off linearly over 5 units from 100. For example, a mech 2.5 units
        // from the aim point takes 50 damage and shows 950/1000.
        int damage = (int)(100 * (1 - Vector3.Distance(target, Player.transform.position) / 5));
        Assert.InRange(damage, 1, 99);
        string shown = Run("wait 0.017", "show");
        Assert.Equal((1000 - damage) + "/1000", Last(shown, "text APText:"));
        Assert.Equal("11/12", Last(shown, "text LeftWeaponText:"));
        // AP as a fraction, formatted to at most two decimals. With 50 damage this gives "0.95",
        // which the value slider shows at once.
        string ap = (1 - damage / 1000f).ToString("0.##");
        Assert.Equal(ap, Last(shown, "slider ApValueSlider:"));
        // The damage slider stays at full for about 0.9 s before it catches up to the value
        // slider.
        Assert.Equal("1", Last(Run("wait 0.9", "show"), "slider ApDamageSlider:"));
        Assert.Equal(ap, Last(Run("wait 1.2", "show"), "slider ApDamageSlider:"));

        // Fired empty, aimed away from the mech, the pod fires no more.
        Run("cursor 100 100");
        // Eleven more pulls, 1.1 s apart, use up the remaining eleven of the pod's twelve
        // missiles. Aiming at 100,100 keeps their splash away from the mech.
        for (int i = 0; i < 11; i++)
        {
            Run("release FireLeft", "press FireLeft", "wait 1.1");
        }
        Assert.DoesNotContain("BANG", Run("release FireLeft", "press FireLeft", "wait 1"));
    }

    [Fact]
    public void TheChosenLoadoutReplacesThePlaceholders()
    {
        // The Bulwark mech, a primary machine gun and a secondary burst gun replace the
        // placeholder models.
        Launch("click BulwarkButton", "click PrimaryMachineGunButton", "click SecondaryBurstGunButton");
        string shown = Run("show");
        Assert.Contains("object Bulwark Model(Clone) at (0.00, 1.00, 0.00)", shown);
        Assert.Contains("object Machine Gun Model(Clone)", shown);
        Assert.Contains("object Burst Gun Model(Clone)", shown);
        Assert.DoesNotContain("PlayerMechModel", shown);
        Assert.DoesNotContain("WeaponModel", shown);
        Assert.Equal("1500/1500", Last(shown, "text APText:"));
        Assert.Equal("300/300", Last(shown, "text RightWeaponText:"));
        Assert.Equal("120/120", Last(shown, "text LeftWeaponText:"));
        // This loadout moves at 7 m/s and boosts to 28 m/s, four times its base speed.
        Assert.Equal("7.0 m/s", Last(Run("move -1 0", "wait 0.5", "show"), "text SpeedText:"));
        Assert.Equal("28.0 m/s", Last(Run("press Boost", "wait 0.05", "show"), "text SpeedText:"));
    }

    [Fact]
    public void TheHudShowsTheObjectiveAndTheTimer()
    {
        Launch();
        string shown = Run("wait 62", "show");
        Assert.Equal(UnityEngine.Object.FindObjectOfType<ObjectiveManager>().GetCurrentObjective().ObjectiveName, Last(shown, "text ObjectiveText:"));
        // After 62 s the timer reads minutes:seconds.hundredths, here "01:02." followed by two
        // digits.
        Assert.Matches(@"^01:02\.\d\d$", Last(shown, "text TimerText:"));
    }

    [Fact]
    public void PauseStopsTimeAndItsButtonsResumeRestartAndQuit()
    {
        Launch("click PrimaryMachineGunButton");
        // The timer is read right after pausing. Releasing FireRight while paused must not matter
        // when play resumes.
        string timer = Last(Run("press FireRight", "wait 0.2", "press Pause", "release FireRight", "show"), "text TimerText:");
        // While time is stopped, fire, boost and activate presses have no effect and the timer
        // does not advance.
        string paused = Run("wait 1", "press FireLeft", "press Boost", "press Activate", "show");
        Assert.Contains("timeScale: 0 | cursor: None visible", paused);
        Assert.Contains("text PauseTitle: Paused", paused);
        Assert.Equal(timer, Last(paused, "text TimerText:"));
        // Pause is released before it is pressed again, so each press is a new one that toggles
        // the menu.
        string resumed = Run("release Pause", "press Pause", "wait 0.5", "show");
        Assert.Contains("timeScale: 1 | cursor: Confined hidden", resumed);
        Assert.DoesNotContain("Paused", resumed);
        Assert.DoesNotMatch("BANG|Player/boost", paused + resumed);
        Assert.Equal("12/12", Last(resumed, "text LeftWeaponText:"));
        Assert.False(Player.activate);

        Run("release Pause", "press Pause", "click ResumeButton");
        Assert.Equal(1, Time.timeScale);
        GlobalStatsManager stats = GlobalStatsManager.instance;
        (stats.EnemiesKilledCurrentSortie, stats.ObjectsDestroyedCurrentSortie, stats.PlayerDeathsCurrentSortie, stats.SecretsFoundCurrentSortie) = (1, 2, 3, 4);
        Assert.Contains("[Scene] 001 Sortie loaded", Run("release Pause", "press Pause", "click RestartButton"));
        Assert.Equal(1, Time.timeScale);
        // A restart resets the sortie timer to under 0.05 s and all four counters to 0.
        Assert.InRange(stats.GetTimer(), 0f, 0.05f);
        Assert.Equal((0, 0, 0, 0), (stats.EnemiesKilledCurrentSortie, stats.ObjectsDestroyedCurrentSortie, stats.PlayerDeathsCurrentSortie, stats.SecretsFoundCurrentSortie));
        Assert.Contains("scene: 000 MainMenu | time: ", Run("release Pause", "press Pause", "click QuitToMenuButton", "show"));
        Assert.Equal(1, Time.timeScale);
        Launch();
        // Quitting the game prints the shutdown line twice and leaves the engine marked as quit.
        Assert.Equal(2, Count(Run("release Pause", "press Pause", "click QuitGameButton"), "[Steam] Shutdown"));
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void PrintWritesAScreenshotAtTheChosenSize()
    {
        Launch();
        Find<InEngineScreenshot>("InEngineScreenshot").Set("size", InEngineScreenshot.Resolutions._2160p);
        // The logged path is a Screenshots file named with a 36-character GUID.
        Match logged = Regex.Match(Run("key Print"), @"Screenshot captured: (Screenshots/Mechdivers_Screenshot [0-9a-f-]{36}\.png)");
        Assert.True(logged.Success);
        byte[] png = File.ReadAllBytes(Path.Combine(folder, logged.Groups[1].Value));
        // In a PNG, the IHDR width is stored big-endian at byte 16 and the height at byte 20,
        // after the 8-byte signature, chunk length and chunk type.
        Assert.Equal(3840, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
        Assert.Equal(2160, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
    }

    [Fact]
    public void ToolsReportTheMouseAndSumVectors()
    {
        Launch();
        Run("cursor 300 400");
        Assert.Equal(new Vector2(300, 400), Find<ReportMousePosition>("ReportMousePosition").mousePosition);
        Vector3SumTool tool = Find<Vector3SumTool>("Vector3SumTool").Set("vec3One", new Vector3(1, 3, 5)).Set("vec3Two", new Vector3(3, 1, -1));
        // The 0.02 s wait lets the tool compute its sum and average from the two vectors it was
        // given.
        Run("wait 0.02");
        Assert.Equal(new Vector3(4, 4, 4), Build.Get<Vector3>(tool, "vec3Sum"));
        // The average is the sum divided by the two inputs: (4,4,4)/2 = (2,2,2).
        Assert.Equal(new Vector3(2, 2, 2), Build.Get<Vector3>(tool, "vec3Average"));
    }

    [Fact]
    public void OnlyAutomaticWeaponsRefireWhileTheTriggerIsHeld()
    {
        Launch("click PrimaryMachineGunButton");
        // Held for 2.5 s, the missile pod fires once. Only a release and a new press fires it
        // again.
        Assert.Equal(1, Count(Run("press FireLeft", "wait 2.5"), "Missile Pod says"));
        Assert.Equal(1, Count(Run("release FireLeft", "press FireLeft"), "Missile Pod says"));
        // The automatic machine gun keeps firing while held, 8 to 11 shots in one second.
        Assert.InRange(Count(Run("press FireRight", "wait 1"), "Machine Gun says"), 8, 11);
    }

    [Fact]
    public void ABurstFiresItsRoundsCooldownShotApartThenWaits()
    {
        Launch();
        var times = new List<float>();
        Run("press FireRight");
        times.Add(Time.time);
        for (int i = 0; i < 60; i++)
        {
            // Frame steps of 0.017 s record the time of each frame that printed a shot, over about
            // one second.
            if (Run("wait 0.017").Contains("BANG")) times.Add(Time.time);
        }
        Assert.Equal(3, times.Count);
        // Rounds within a burst are 0.049 to 0.07 s apart, about one cooldown.
        Assert.All(new[] { times[1] - times[0], times[2] - times[1] }, gap => Assert.InRange(gap, 0.049f, 0.07f));

        // A second pull while the burst is under way fires nothing more.
        Assert.Equal(3, Count(Run("release FireRight", "press FireRight", "release FireRight", "press FireRight", "wait 0.3"), "BANG"));
        // Two bursts of three rounds each take the ammo from 120 to 114.
        Assert.Equal(114, Player.primaryWeapon.CurrentAmmunition);
    }

    [Fact]
    public void TheVirtualMouseStaysSixteenPixelsInsideTheScreen()
    {
        Launch();
        // On a 1920×1080 screen the virtual mouse is clamped 16 px from each edge: (16, 16) in one
        // corner and (1920−16, 1080−16) = (1904, 1064) in the other.
        Assert.Equal("reticle at (16.00, 16.00, 0.00)", Last(Run("stick -1 -1", "wait 0.1", "show"), "image Reticle:"));
        Assert.Equal("reticle at (1904.00, 1064.00, 0.00)", Last(Run("stick 1 1", "wait 4", "show"), "image Reticle:"));
    }
}
