/*
 * Plays the sortie's objective chain from launch and checks it through the ObjectiveText line of
 * the show listing, printed lines, saves and waypoint images. The constructor launches the sortie
 * for every test. Teleport moves only the player, and Skip completes objectives by calling
 * ProgressToNextObjective, with 0.1 s of frames after each call. Objective, At, Arrows and Heading
 * turn the listing, screen points and arrow rotations into values the tests compare.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The objectives in order, sortie complete and the post-game menu, waypoints, the trigger
/// volume; each test launches the sortie from the main menu.
/// </summary>
public class ObjectiveTests : GameTest
{
    public ObjectiveTests()
    {
        // xUnit makes a new instance for each test, so each test starts with the sortie freshly
        // launched and 0.5 s of frames run.
        Run("click SortieButton", "click LaunchButton", "wait 0.5");
    }

    /// <summary>
    /// Looked up again on each use; Find throws if no PlayerController named Player exists.
    /// </summary>
    static Transform Player => Find<PlayerController>("Player").transform;

    static void Teleport(float x, float z)
    {
        // The camera is left where it is; tests that read screen positions run frames after
        // teleporting.
        Player.position = new Vector3(x, 0, z);
    }

    /// <summary>
    /// Finishes objectives the way the switch's EventAfterTime does.
    /// </summary>
    void Skip(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each call advances one objective, and the 0.1 s of frames after it runs before the
            // next call.
            Object.FindObjectOfType<ObjectiveManager>().ProgressToNextObjective();
            Run("wait 0.1");
        }
    }

    string Objective()
    {
        // Last takes the final ObjectiveText line after its prefix, trimmed; for example "text
        // ObjectiveText: Reach Objective" gives "Reach Objective".
        return Last(Run("show"), "text ObjectiveText:");
    }

    static string At(Vector3 v)
    {
        // Formats a point as the show listing does, for example (0, 0, 20) as "at (0.00, 0.00,
        // 20.00)"; the invariant culture keeps the decimal point.
        return string.Format(CultureInfo.InvariantCulture, "at ({0:0.00}, {1:0.00}, {2:0.00})", v.x, v.y, v.z);
    }

    static RectTransform[] Arrows()
    {
        // Spawned waypoints keep the prefab name with Unity's (Clone) suffix.
        return Object.FindObjectsOfType<RectTransform>().Where(t => t.name == "Waypoint(Clone)").ToArray();
    }

    /// <summary>
    /// The off-screen arrow's turn toward a target, seen from the player.
    /// </summary>
    static float Heading(Vector3 target)
    {
        // The angle runs from +x toward +z, in degrees. Negative angles are moved into 0 to 360: a
        // target 4 east and 4 south gives -45, which becomes 315.
        float angle = Mathf.Atan2(target.z - Player.position.z, target.x - Player.position.x) * Mathf.Rad2Deg;
        return angle < 0 ? angle + 360 : angle;
    }

    [Fact]
    public void ObjectivesHandOverInOrder()
    {
        Assert.Equal("Reach Objective", Objective());
        Assert.Contains("object ReachPoint at (0.00, 0.00, 20.00)", Run("show"));
        // Walking north for 2 s reaches the ReachPoint at (0, 0, 20), which then leaves the scene.
        Run("move 0 1", "wait 2", "move 0 0");
        Assert.Equal("Interact with objectives", Objective());
        Assert.DoesNotContain("object ReachPoint", Run("show"));

        // Activating only the switch at (6, 32) leaves the two-switch objective open; the one at
        // (-6, 32) completes it, and its model then stands at y = 0.
        Teleport(6, 32);
        Run("press Activate", "release Activate", "wait 2.5");
        Assert.Equal("Interact with objectives", Objective());
        Teleport(-6, 32);
        Run("press Activate", "release Activate", "wait 1.5");
        Assert.Contains("object SwitchAModel at (-6.00, 0.00, 32.00)", Run("show"));
        Assert.Equal("Interact with objective", Objective());
        // The relay at (0, 38) completes between 1.5 and 2.1 s after activation.
        Teleport(0, 38);
        Run("press Activate", "release Activate", "wait 1.5");
        Assert.Equal("Interact with objective", Objective());
        Run("wait 0.6");
        Assert.Equal("Destroy objectives 0 / 2", Objective());

        // 40 damage counts each supply crate as destroyed, and the count shows after a 0.1 s step.
        Find<ObjectHealth>("SupplyCrate A").DoDamage(40);
        Run("wait 0.1");
        Assert.Equal("Destroy objectives 1 / 2", Objective());
        Find<ObjectHealth>("SupplyCrate B").DoDamage(40);
        Run("wait 0.1");
        Assert.Equal("Destroy Enemy Craft 0 / 1", Objective());
        Find<EnemyBehaviourRefactor>("Sentry").DoDamage(40);
        Run("wait 0.1");
        // The countdown starts at 30 and reads 29 one second later.
        Assert.Equal("Reach Objective 30", Objective());
        Run("wait 1");
        Assert.Equal("Reach Objective 29", Objective());
        // Reaching (0, 55) starts a five-second wait that reads from 4.9 after 0.1 s; only the
        // start of the text is checked.
        Teleport(0, 55);
        Run("wait 0.1");
        Assert.StartsWith("Wait for time 4.9", Objective());
        Run("wait 5");
        Assert.Equal("Sortie complete", Objective());
    }

    [Fact]
    public void SortieCompleteShowsThePostGameMenuAndSavesTheSortie()
    {
        // Sets up what the post-game screen reports: one object destroyed, the secret at (44, -9)
        // found, and 950 damage that leaves 50 of 1000 AP.
        Find<ObjectHealth>("SupplyCrate A").DoDamage(40);
        Teleport(44, -9);
        Run("wait 0.1");
        Teleport(0, 0);
        Find<PlayerController>("Player").DoDamage(950);
        // Seven skips finish the chain, and the post-game title does not show yet.
        Skip(7);
        string shown = Run("show");
        Assert.Contains("[Steam] SetStat SORTIES_COMPLETE = 1", Printed);
        Assert.Contains("\"i_SortiesComplete\":1", Saved("globalStats.json"));
        Assert.DoesNotContain("PostGameTitle", shown);

        shown = Run("wait 2", "show");
        Assert.Contains("cursor: None visible", shown);
        Assert.Contains("text PostGameTitle: Sortie complete", shown);
        Assert.Contains("text PostGameSortiesComplete: 1", shown);
        Assert.Contains("text PostGameObjectsDestroyedCurrentSortie: 1", shown);
        Assert.Contains("text PostGameSecretsFoundCurrentSortie: 1", shown);
        foreach (string achievement in new[] { "ACH_LESSTHAN100AP", "ACH_NOAMMOPICKUP", "ACH_NODASH" })
        {
            Assert.Contains("[Steam] Trigger " + achievement, Printed);
        }
        // The 950 damage taken keeps ACH_NODAMAGE from triggering.
        Assert.DoesNotContain("ACH_NODAMAGE", Printed);

        // The timer line is kept: one second of movement later, both the text and the player's
        // position are unchanged, so time and movement have stopped.
        string time = shown.Split('\n').First(l => l.StartsWith("text TimerText: "));
        Vector3 stopped = Player.position;
        shown = Run("move 1 0", "wait 1", "show");
        Assert.Contains(time, shown);
        Assert.Equal(stopped, Player.position);
        Assert.Contains("\"i_secretsFound\":1", Saved("sortieData0.json"));

        shown = Run("click PostGameMenuButton", "click SortieButton", "click SortieSelectButton", "show");
        // Substring(16) removes "text TimerText: ", which is 16 characters, leaving the time, now
        // the best time.
        Assert.Contains("text InfoBestTime: " + time.Substring(16), shown);
        Assert.Contains("text InfoSecretsFound: 1", shown);

        // A second, slower run counts from zero and keeps the first run's time as the best.
        Run("press Cancel", "release Cancel", "click LaunchButton", "wait 3");
        // The extra 3 s wait makes this run slower, so the first run's time stays the best.
        Skip(7);
        shown = Run("wait 2", "show");
        Assert.Contains("text PostGameObjectsDestroyedCurrentSortie: 0", shown);
        Assert.Contains("text PostGameSecretsFoundCurrentSortie: 0", shown);
        shown = Run("click PostGameMenuButton", "click SortieButton", "click SortieSelectButton", "show");
        Assert.Contains("text InfoBestTime: " + time.Substring(16), shown);
    }

    [Fact]
    public void WaypointsMarkTheTargetsOnAndOffScreen()
    {
        Vector3 reach = new Vector3(0, 0, 20);
        // An on-screen target's waypoint sits at the target's screen point.
        Assert.Contains("image Waypoint(Clone): WaypointOnscreen " + At(Camera.main.WorldToScreenPoint(reach)), Run("show"));

        Skip(1);
        // The switches project above y = 1016, so their arrow keeps the point's x and is clamped
        // to y = 1016.
        Vector3 a = new Vector3(-6, 0, 32), b = new Vector3(6, 0, 32), p = Camera.main.WorldToScreenPoint(a);
        RectTransform[] arrows = Arrows();
        Assert.Equal(2, arrows.Length);
        Assert.True(p.y > 1016);
        Assert.Contains("image Waypoint(Clone): WaypointOffscreen " + At(new Vector3(p.x, 1016, p.z)), Run("show"));
        // Each arrow turns to the heading from the player to its target; precision 1 compares
        // after rounding to a tenth of a degree.
        Assert.Equal(Heading(a), arrows[0].localEulerAngles.z, 1);
        Assert.Equal(Heading(b), arrows[1].localEulerAngles.z, 1);

        // From (0, 20) both switches are on screen, and the arrows are back at 0 degrees.
        Teleport(0, 20);
        string shown = Run("wait 2", "show");
        Assert.Contains("image Waypoint(Clone): WaypointOnscreen " + At(Camera.main.WorldToScreenPoint(a)), shown);
        Assert.Contains("image Waypoint(Clone): WaypointOnscreen " + At(Camera.main.WorldToScreenPoint(b)), shown);
        Assert.Equal(0, arrows[0].localEulerAngles.z, 1);

        // With the crates' objective active and the player at (6, 45), each arrow sits at y = 64
        // with x between 960 and 1856.
        Skip(2);
        Teleport(6, 45);
        shown = Run("wait 1", "show");
        foreach (RectTransform arrow in Arrows())
        {
            Assert.Contains("image Waypoint(Clone): WaypointOffscreen " + At(arrow.position), shown);
            Assert.True(arrow.position.y == 64 && arrow.position.x > 960 && arrow.position.x < 1856);
        }

        Teleport(0, 20);
        Skip(1);
        Transform sentry = Find<EnemyBehaviourRefactor>("Sentry").transform;
        Assert.Single(Arrows());
        sentry.position += new Vector3(0, 0, 6);
        Run("wait 0.1");
        p = Camera.main.WorldToScreenPoint(sentry.position);
        // After the Sentry moves 6 units in z, its arrow is held at x = 1856 with y clamped
        // between 64 and 1016.
        Assert.Contains("image Waypoint(Clone): WaypointOffscreen " + At(new Vector3(1856, Mathf.Clamp(p.y, 64, 1016), p.z)), Run("show"));
        Assert.Equal(Heading(sentry.position), Arrows()[0].localEulerAngles.z, 1);

        // Two more skips reach objectives that show no arrows.
        Skip(2);
        Assert.Empty(Arrows());
    }

    [Fact]
    public void TriggerVolumeRunsItsEventsOnEnterAndExit()
    {
        Assert.DoesNotContain("AlarmLight", Run("show"));
        // Entering the volume at (-8, 45) prints a line and shows an AlarmLight 3 units up;
        // leaving to (0, 45) prints a line and hides it.
        Teleport(-8, 45);
        string printed = Run("wait 0.1", "show");
        Assert.Contains("Trigger volume entered", printed);
        Assert.Contains("object AlarmLight at (-8.00, 3.00, 45.00)", printed);
        Teleport(0, 45);
        printed = Run("wait 0.1", "show");
        Assert.Contains("Trigger volume left", printed);
        Assert.DoesNotContain("AlarmLight", printed);
    }

    [Fact]
    public void CountdownFailsAtZeroAndArrivalThenCountsForNothing()
    {
        // Five skips start the 30 s countdown; 30 s later it reads 0.00, and reaching the
        // extraction point then changes nothing.
        Skip(5);
        Run("wait 30");
        Assert.Equal("Reach Objective 0.00", Objective());
        Teleport(0, 55);
        Run("wait 1");
        Assert.Equal("Reach Objective 0.00", Objective());
        Assert.Contains("object ExtractionPoint", Run("show"));
    }

    [Fact]
    public void SwitchesWorkOnlyOnceTheirObjectiveIsActiveAndOnlyOnce()
    {
        Teleport(-6, 32);
        Run("press Activate", "release Activate", "wait 1.5");
        // Before its objective is active, activating the switch leaves its model at y = 1.
        Assert.Contains("object SwitchAModel at (-6.00, 1.00, 32.00)", Run("show"));
        Skip(1);
        // After Skip(1), two activations only lower it to y = 0, and the objective still waits for
        // the other switch.
        Run("press Activate", "release Activate", "wait 1.5", "press Activate", "release Activate", "wait 1.5");
        Assert.Contains("object SwitchAModel at (-6.00, 0.00, 32.00)", Run("show"));
        Assert.Equal("Interact with objectives", Objective());

        // The player's death fails the active objective alone.
        Find<PlayerController>("Player").DoDamage(1000);
        Run("wait 0.1");
        // The active ActivateSwitches objective is failed, and ActivateRelay, not yet reached, is
        // not.
        Assert.True(Find<ObjectiveActivateObjective>("ActivateSwitches").fail);
        Assert.False(Find<ObjectiveActivateObjective>("ActivateRelay").fail);
    }

    [Fact]
    public void DestroyedTargetsLeaveTheCountAndTheirArrows()
    {
        // A switch removed from the scene ends its objective.
        Skip(1);
        // Destroying SwitchA while its objective is active moves the text on to the relay.
        Object.Destroy(Find<InteractableObject>("SwitchA").gameObject);
        Run("wait 0.1");
        Assert.Equal("Interact with objective", Objective());

        // A crate removed from the scene counts as destroyed.
        Skip(1);
        // One arrow for each crate; after one crate is destroyed, the text reads 1 / 2 and the one
        // arrow left points at SupplyCrate B.
        Assert.Equal(2, Arrows().Length);
        Object.Destroy(Find<ObjectHealth>("SupplyCrate A").gameObject);
        Run("wait 0.1");
        Assert.Equal("Destroy objectives 1 / 2", Objective());
        Vector3 b = Find<ObjectHealth>("SupplyCrate B").transform.position;
        Assert.Equal(Heading(b), Assert.Single(Arrows()).localEulerAngles.z, 1);

        Find<ObjectHealth>("SupplyCrate B").DoDamage(40);
        Run("wait 0.1");
        // Destroying the Sentry counts as its kill and starts the 30 s countdown.
        Object.Destroy(Find<EnemyBehaviourRefactor>("Sentry").gameObject);
        Run("wait 0.1");
        Assert.Equal("Reach Objective 30", Objective());
    }
}
