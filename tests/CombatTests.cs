/*
 * Plays combat in the launched sortie with typed commands and checks the results in printed lines,
 * saved JSON and scene objects. Launch clicks through the menus into the sortie and keeps the
 * PlayerController in the player field, which Place then moves. Place also moves the main camera
 * by the CameraController's targetOffset, so the screen points Fire takes match the new spot at
 * once. Seed finds a seed whose Random rolls take a chosen branch of the game's drops. Until steps
 * frames in 0.02 s waits until a condition holds and fails after 300 of them.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    /// <summary>
    /// Set by Launch and read by Place, so it is null until Launch has run.
    /// </summary>
    PlayerController player;

    /// <summary>
    /// Launches the sortie from the main menu and stands the player at (x, 0, z).
    /// </summary>
    void Launch(float x, float z)
    {
        // The 0.1 s wait runs frames after the launch click before Find looks up Player; Find uses
        // First, so it throws if no PlayerController named Player exists.
        Run("click SortieButton", "click LaunchButton", "wait 0.1");
        player = Find<PlayerController>("Player");
        Place(x, z);
    }

    /// <summary>
    /// Stands the player at (x, 0, z), the camera caught up with it.
    /// </summary>
    void Place(float x, float z)
    {
        player.transform.position = new Vector3(x, 0, z);
        // Build.Get reads the CameraController's targetOffset. Adding it to the new player
        // position puts the camera at its usual place relative to the player, so
        // WorldToScreenPoint in Fire sees the moved player straight away.
        Camera.main.transform.position = player.transform.position + Build.Get<Vector3>(Camera.main.GetComponent<CameraController>(), "targetOffset");
    }

    /// <summary>
    /// Points the cursor at a spot on the ground and fires one pull of the primary weapon.
    /// </summary>
    string Fire(float x, float z, string wait = "wait 1")
    {
        // WorldToScreenPoint maps the ground spot to screen coordinates; only p.x and p.y go into
        // the cursor command, and the depth in p.z is dropped.
        Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));
        // The returned text covers all four commands, including the frames of the trailing wait,
        // so a caller that passes "wait 0" gets only what the cursor, press and release printed.
        return Run($"cursor {p.x} {p.y}", "press FireRight", "release FireRight", wait);
    }

    /// <summary>
    /// The first seed whose next three rolls fit.
    /// </summary>
    static int Seed(System.Func<float, float, float, bool> fits)
    {
        // Tries seeds 0 to 999 in order, and First throws InvalidOperationException if none fits.
        // Example: Seed((a, b, c) => a <= 0.5f) returns the smallest s whose first
        // Random.Range(0f, 1f) after InitState(s) is at most 0.5.
        return Enumerable.Range(0, 1000).First(s =>
        {
            // Each candidate reseeds the shared Random, so the result must be passed to
            // Random.InitState again before the game rolls; every caller in this class does so.
            Random.InitState(s);
            return fits(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        });
    }

    /// <summary>
    /// Runs frames until done holds, failing after 300 of them, and returns what they printed.
    /// </summary>
    string Until(System.Func<bool> done)
    {
        string printed = "";
        // The condition is checked before each frame, so one that already holds returns an empty
        // string without running a frame. The cap of 300 frames of 0.02 s allows 6 s of game time.
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < 300);
            printed += Run("wait 0.02");
        }
        return printed;
    }

    /// <summary>
    /// Position of the first Transform with that name; Find throws if no such object is left in the
    /// scene.
    /// </summary>
    static Vector3 At(string name) => Find<Transform>(name).position;

    [Fact]
    public void EnemiesSeeChaseAndShootOnlyInRangeAndSight()
    {
        // The player starts two units south of the Sentry, which after a second stands at (22, 0,
        // 8) with its head facing along negative z, toward the player.
        Launch(22, 6);
        Run("wait 1");
        Assert.Equal(new Vector3(22, 0, 8), At("Sentry"));
        Assert.True(Vector3.Dot(Find<Transform>("Sentry Head").forward, Vector3.forward) < -0.99f);

        // Two seconds at (46, 7) print no BANG line, and the Chaser has not left (36, 0, -6).
        Place(46, 7);
        string hidden = Run("wait 2");
        Assert.DoesNotContain("BANG", hidden);
        Assert.Equal(new Vector3(36, 0, -6), At("Chaser"));

        // At (46, -4) the Turret's Burst and then its Cannon report within 1.5 s; the Regex
        // collects each "Turret X says" name in order. The dot product above 0.99 puts the
        // Turret's head within about 8 degrees of the player.
        Place(46, -4);
        string seen = Run("wait 1.5");
        Assert.Equal(new[] { "Turret Burst", "Turret Cannon" },
            Regex.Matches(seen, "(Turret \\w+) says").Select(m => m.Groups[1].Value));
        Assert.Equal(new Vector3(54, 0, 0), At("Turret"));
        Assert.True(Vector3.Dot(Find<Transform>("Turret Head").forward, (new Vector3(46, 0, -4) - At("Turret")).normalized) > 0.99f);

        // At (30, -6) the Chaser fires one of its two weapons within a second and moves from x =
        // 36 to below 34. Half a second later it holds about 3 units from the player: precision 1
        // rounds the distance to one decimal, so it must lie from 2.95 up to 3.05.
        Place(30, -6);
        Assert.Matches("Chaser (Gun|Rifle) says", Run("wait 1"));
        Assert.True(At("Chaser").x < 34);
        Run("wait 0.5");
        Assert.Equal(3, Vector3.Distance(At("Chaser"), player.transform.position), 1);
        // Shooting the Chaser after it has seen the player prints no ACH_STEALTHKILL, and the kill
        // brings the global count to 1.
        Assert.DoesNotContain("ACH_STEALTHKILL", Fire(At("Chaser").x, -6));
        Assert.Equal(1, GlobalStatsManager.instance.EnemiesKilled);

        // The bomber runs half as fast again once lit, and its blast spares the fuel barrel.
        Place(35, 2);
        // AP is read before the blast so the loss can be checked below as more than 100.
        float ap = player.GetCurrentAP();
        Run("wait 0.5");
        // After 0.5 s the Bomber's NavMeshAgent is heading for the player's exact position, and
        // the Bomber is still below z = 5.
        Assert.Equal(player.transform.position, Find<UnityEngine.AI.NavMeshAgent>("Bomber").destination);
        Assert.True(At("Bomber").z < 5);
        Run("wait 0.2");
        // After 0.2 s more its Speed reads 7.5, which by the comment above is half as fast again
        // as 5.
        Assert.Equal(7.5f, Find<EnemyBehaviourRefactor>("Bomber").Speed);
        Run("wait 1.3");
        // 1.3 s later the blast is playing and the Bomber's own armour is at 0, while the
        // FuelBarrel keeps its 20 health.
        Assert.True(Find<ParticleSystem>("Bomber Blast").isPlaying);
        Assert.Equal(0, Find<EnemyBehaviourRefactor>("Bomber").ArmourPoints);
        Assert.True(player.GetCurrentAP() < ap - 100);
        Assert.Equal(20, Find<ObjectHealth>("FuelBarrel").Health);
    }

    [Fact]
    public void AnEnemyDiesOnceCountedSavedAndWrecked()
    {
        // The player starts six units west of the Sentry at (22, 0, 8).
        Launch(16, 8);
        Transform pickups = Find<Transform>("Pickups");
        // The seed's first roll is at most 0.5; with it the kill drops an ApRepairKit, as checked
        // below.
        Random.InitState(Seed((a, b, c) => a <= 0.5f));
        // With "wait 0", Fire returns straight after the trigger pull, and Until then steps frames
        // until a drop appears under Pickups, adding everything printed on the way to killed.
        string killed = Fire(22, 8, "wait 0") + Until(() => pickups.childCount > 0);
        Transform kit = pickups.Cast<Transform>().Single();
        // The kit appears one unit above the Sentry's ground spot (22, 0, 8).
        Assert.Equal(("ApRepairKit(Clone)", new Vector3(22, 1, 8)), (kit.name, kit.position));
        // Another 0.1 s of frames is added to killed before the counters, the Steam lines and
        // globalStats.json are checked.
        killed += Run("wait 0.1");
        GlobalStatsManager stats = GlobalStatsManager.instance;
        Assert.Equal((1, 1), (stats.EnemiesKilled, stats.EnemiesKilledCurrentSortie));
        Assert.Contains("[Steam] SetStat ENEMIES_DESTROYED = 1", killed);
        Assert.Contains("[Steam] StoreStats", killed);
        Assert.Contains("\"i_EnemiesKilled\":1", Saved("globalStats.json"));
        // Count matches the escaped text literally, so exactly one unlock line shows the
        // achievement is not unlocked twice.
        Assert.Equal(1, Count(killed, "ACH_STEALTHKILL was unlocked"));
        string shown = Run("show");
        // After the kill, the Sentry Core is gone from the show listing and a Sentry Wreck stands
        // at the Sentry's spot.
        Assert.DoesNotContain("object Sentry Core", shown);
        Assert.Contains("object Sentry Wreck at (22.00, 0.00, 8.00)", shown);
        // A second shot at the wreck adds no kill. After 9.8 s the Sentry still shows, and one
        // second later it is gone from the scene.
        Fire(22, 8, "wait 9.8");
        Assert.Equal(1, stats.EnemiesKilled);
        Assert.Contains("Sentry", Run("show"));
        Assert.DoesNotContain("Sentry", Run("wait 1", "show"));
    }

    [Fact]
    public void EnemyBulletsHurtThePlayerUnlessBoostingUntilItDiesOnce()
    {
        // At (44, 0) an enemy's fire reaches the player; Until runs frames until AP drops below
        // 1000.
        Launch(44, 0);
        Until(() => player.GetCurrentAP() < 1000);
        string hit = Run("show");
        // One hit of 8 leaves 992 of 1000 AP, which ApValueSlider shows as 0.99 (992 / 1000
        // rounded), while ApDamageSlider still reads 1.
        Assert.Contains("text DamageText: -8", hit);
        Assert.Contains("slider ApValueSlider: 0.99", hit);
        Assert.Contains("slider ApDamageSlider: 1", hit);
        // During 0.25 s of boost, two hits only play the shield sound, and AP stays at 992.
        string boosted = Run("press Boost", "wait 0.25", "release Boost");
        Assert.Equal(2, Count(boosted, "[FMOD] event:/Player/shield_hit"));
        Assert.Equal(992, player.GetCurrentAP());
        Assert.DoesNotContain("DamageText", Run("wait 0.8", "show"));

        // Build.Get reaches the player's values object and sets its armour to 10, so a few more
        // hits of 8 kill the player.
        Build.Get<object>(player, "values").Set("armourPointsCurrent", 10f);
        Until(() => !player.GetAlive());
        // One more frame runs before the death counters and globalStats.json are checked.
        Run("wait 0.02");
        Assert.Equal((1, 1), (GlobalStatsManager.instance.PlayerDeaths, GlobalStatsManager.instance.PlayerDeathsCurrentSortie));
        Assert.Contains("\"i_PlayerDeaths\":1", Saved("globalStats.json"));
        // The death screen is not shown 2.8 s after the death but is shown 0.3 s later.
        Assert.DoesNotContain("DeathTitle", Run("wait 2.8", "show"));
        string dead = Run("wait 0.3", "show");
        Assert.Contains("text DeathTitle: Mech destroyed", dead);
        Assert.Contains("cursor: None visible", dead);
        // Still 1: the death is counted once even though the player stays dead for three more
        // seconds.
        Assert.Equal(1, GlobalStatsManager.instance.PlayerDeaths);

        // Restart reloads the scene, which sets the timer near zero and the sortie's death count
        // to 0 while the total stays at 1.
        Assert.Contains("[Scene] 001 Sortie loaded", Run("click DeathRestartButton"));
        Assert.InRange(GlobalStatsManager.instance.GetTimer(), 0f, 0.05f);
        Assert.Equal((1, 0), (GlobalStatsManager.instance.PlayerDeaths, GlobalStatsManager.instance.PlayerDeathsCurrentSortie));
    }

    [Fact]
    public void DestructiblesDieOnceThenRespawnVanishPersistOrExplode()
    {
        Launch(20, -4);
        // From (20, -4) the shot breaks the Crate at (26, -4); the destroyed sound plays once, its
        // debris starts and its model leaves the listing.
        string broke = Fire(26, -4, "wait 0.7");
        Assert.False(Find<ObjectHealth>("Crate").IsAlive);
        Assert.Equal((1, 1), (GlobalStatsManager.instance.ObjectsDestroyed, GlobalStatsManager.instance.ObjectsDestroyedCurrentSortie));
        Assert.Contains("\"i_ObjectsDestroyed\":1", Saved("globalStats.json"));
        Assert.Equal(1, Count(broke, "[FMOD] event:/Objects/destroyed"));
        Assert.True(Find<ParticleSystem>("Crate Debris").isPlaying);
        Assert.DoesNotContain("Crate Model", Run("show"));
        // The GameObject is kept so it can still be checked after it turns inactive.
        GameObject supply = Find<ObjectHealth>("SupplyCrate A").gameObject;
        Fire(22, -8, "wait 0.5");
        Assert.False(supply.GetComponent<ObjectHealth>().IsAlive);
        // SupplyCrate A is still active 2.3 s after the 0.5 s wait and inactive 0.8 s later.
        Run("wait 2.3");
        Assert.True(supply.activeSelf);
        Run("wait 0.8");
        Assert.False(supply.activeSelf);
        // Within another 1.5 s the respawn sound plays, and the Crate is back at 40 health with
        // its model shown again.
        Assert.Contains("[FMOD] event:/Objects/respawn", Run("wait 1.5"));
        Assert.Equal(40, Find<ObjectHealth>("Crate").Health);
        Assert.Contains("object Crate Model", Run("show"));

        // From (30, -1) a shot at (30, 2) sets off the FuelBarrel: the player loses 60 of 1000 AP,
        // the Rock and the Crate are left at 20 health, and the barrel leaves the scene.
        Place(30, -1);
        Fire(30, 2, "wait 0.7");
        Assert.Equal(940, player.GetCurrentAP());
        Assert.Equal(20, Find<ObjectHealth>("Rock").Health);
        Assert.Equal(20, Find<ObjectHealth>("Crate").Health);
        Assert.DoesNotContain("FuelBarrel", Run("show"));
        // One more shot at (26, 4) destroys the Rock with a single destroyed sound. With the
        // Crate, SupplyCrate A and the FuelBarrel before it, the total is 4.
        Assert.Equal(1, Count(Fire(26, 4, "wait 4"), "[FMOD] event:/Objects/destroyed"));
        Assert.False(Find<ObjectHealth>("Rock").IsAlive);
        Assert.Equal(4, GlobalStatsManager.instance.ObjectsDestroyed);
    }

    [Fact]
    public void ADropSpinsBobsAndRefillsAmmoWhenPickedUp()
    {
        Launch(20, -4);
        // A seed whose first roll is above 0.5 and whose second is at most 0.2; with it, breaking
        // the Crate drops a PrimaryAmmoPack.
        Random.InitState(Seed((a, b, c) => a > 0.5f && b <= 0.2f));
        Fire(26, -4);
        Transform pickup = Find<Transform>("Pickups").Cast<Transform>().Single();
        Assert.Equal("PrimaryAmmoPack(Clone)", pickup.name);
        // Every renderer of the pack shares one material.
        Assert.Single(pickup.GetComponentsInChildren<MeshRenderer>().Select(r => r.material).Distinct());
        Vector3 before = pickup.position;
        Quaternion turned = pickup.rotation;
        Run("wait 0.2");
        // After 0.2 s the pack keeps its x and z, while its height, between 1 and 2, and its
        // rotation have changed; that is the bob and the spin.
        Assert.Equal((26f, -4f), (pickup.position.x, pickup.position.z));
        Assert.InRange(pickup.position.y, 1, 2);
        Assert.NotEqual(before.y, pickup.position.y);
        Assert.NotEqual(turned, pickup.rotation);
        // The one pull used 3 of the 120 rounds.
        Assert.Contains("text RightWeaponText: 117/120", Run("show"));

        // Walking right for 0.6 s picks up the pack: ammo is back at 120/120, and the destroyed
        // Unity object tests false.
        Run("move 1 0", "wait 0.6", "move 0 0");
        Assert.Contains("text RightWeaponText: 120/120", Run("show"));
        Assert.False(pickup);
        // Ending the sortie after an ammo pickup must not award ACH_NOAMMOPICKUP; Printed holds
        // everything printed since the test began.
        player.EndSortie();
        Assert.DoesNotContain("ACH_NOAMMOPICKUP", Printed);
    }

    [Fact]
    public void TheSecretRefillsCountsAndSavesOnce()
    {
        Launch(44, -13);
        // AP is set to 500 so the refill to 1000 can be seen.
        Build.Get<object>(player, "values").Set("armourPointsCurrent", 500f);
        // One right-weapon shot and one left-weapon pull spend ammo on both sides, so the refill
        // shows on both counters.
        Fire(44, -20);
        Run("press FireLeft", "release FireLeft", "wait 1");
        Assert.Contains("text LeftWeaponText: 11/12", Run("show"));
        // Walking north for 0.4 s finds the secret: AP, both ammo counters, the stats, Steam and
        // the save all change.
        string found = Run("move 0 1", "wait 0.4", "move 0 0", "wait 0.5");
        Assert.Equal(1000, player.GetCurrentAP());
        GlobalStatsManager stats = GlobalStatsManager.instance;
        Assert.Equal((1, 1), (stats.SecretsFound, stats.SecretsFoundCurrentSortie));
        Assert.Contains("[Steam] SetStat SECRETS_FOUND = 1", found);
        Assert.Contains("\"i_SecretsFound\":1", Saved("globalStats.json"));
        string shown = Run("show");
        Assert.Contains("text SecretFoundText: Secret found!", shown);
        Assert.Contains("text LeftWeaponText: 12/12", shown);
        Assert.Contains("text RightWeaponText: 120/120", shown);
        // Stepping back to the start and then onto (44, -9) again leaves SecretsFound at 1.
        Place(44, -13);
        Run("wait 0.1");
        Place(44, -9);
        Run("wait 0.1");
        Assert.Equal(1, stats.SecretsFound);
    }

    [Fact]
    public void EachUnlockIsPrintedOnceAndMethodicalCountsTheSortiesKills()
    {
        Launch(16, 8);
        // The first launch is quit to the menu, so the second launch starts a new sortie in the
        // same session.
        Run("press Pause", "release Pause", "click QuitToMenuButton", "wait 0.1");
        Launch(16, 8);
        // 99 kills this sortie, so the Sentry kill makes 100.
        GlobalStatsManager.instance.EnemiesKilledCurrentSortie = 99;
        string killed = Fire(22, 8);
        // Each unlock prints once, even though the Trigger for the 100-kill achievement is sent
        // more than once.
        Assert.Equal(1, Count(killed, "ACH_STEALTHKILL was unlocked"));
        Assert.Equal(1, Count(killed, "ACH_DESTROY_100_ENEMIES_CURRENTSORTIE was unlocked"));
        Assert.True(Count(killed, "[Steam] Trigger ACH_DESTROY_100_ENEMIES_CURRENTSORTIE") > 1);
    }

    [Fact]
    public void DropRollsFollowTheRatesWithTheLowArmourBoost()
    {
        Launch(0, 0);
        var drops = Find<ItemDrops>("Chaser");
        Transform pickups = Find<Transform>("Pickups");
        // The rolls are chosen so that at full AP nothing drops, while the same rolls at 250 AP
        // give an ApRepairKit.
        int seed = Seed((a, b, c) => a > 0.5f && a <= 0.75f && b > 0.2f && c > 0.2f);
        Random.InitState(seed);
        // ItemDrop is called directly, with no kill needed.
        drops.ItemDrop();
        Assert.Equal(0, pickups.childCount);
        Build.Get<object>(player, "values").Set("armourPointsCurrent", 250f);
        // Reseeding repeats the same rolls, so only the lower AP differs between the two calls.
        Random.InitState(seed);
        drops.ItemDrop();
        Transform kit = pickups.Cast<Transform>().Single();
        // The kit appears one unit above the Chaser's spot at (36, 0, -6).
        Assert.Equal(("ApRepairKit(Clone)", new Vector3(36, 1, -6)), (kit.name, kit.position));
    }

    [Fact]
    public void APickupStaysWhileItsStatIsFull()
    {
        Launch(19, 0);
        // At the full 1000 AP, walking right past x = 22 leaves the RepairKit in place.
        Run("move 1 0", "wait 0.5", "move 0 0", "wait 0.2");
        Assert.True(player.transform.position.x > 22);
        Assert.Equal(1000, player.GetCurrentAP());
        Assert.True(Find<Transform>("RepairKit"));
        // At 900 AP, walking back picks it up: AP reads 1000 and no Item is left.
        Build.Get<object>(player, "values").Set("armourPointsCurrent", 900f);
        Run("move -1 0", "wait 0.5", "move 0 0", "wait 0.1");
        Assert.Equal(1000, player.GetCurrentAP());
        Assert.Empty(Object.FindObjectsOfType<Item>());
    }

    [Fact]
    public void ABurstHitsTheRockOnceInItsWindowButAnEnemyThrice()
    {
        Launch(20, 4);
        // One burst from (20, 4) leaves the Rock at 40 health; the test's name counts its rounds
        // as one hit in the damage window.
        Fire(26, 4);
        Assert.Equal(40, Find<ObjectHealth>("Rock").Health);
        Place(28, -6);
        // The same kind of burst at the Chaser at (36, -6) kills it.
        Fire(36, -6);
        Assert.Equal(1, GlobalStatsManager.instance.EnemiesKilled);
    }

    [Fact]
    public void RandomEnemyColoursReachAllFive()
    {
        Launch(0, 0);
        var turret = Find<EnemyMaterialSet>("Turret");
        Random.InitState(1);
        // Forty copies of the Turret are made under a fixed seed; counting the distinct materials
        // of their first renderers shows all five colours occur.
        Assert.Equal(5, Enumerable.Range(0, 40).Select(i => Object.Instantiate(turret).GetComponentsInChildren<MeshRenderer>()[0].material).Distinct().Count());
    }
}
