/*
 * Builds the objective area and joins it to what BuildPlayerAndHud left in the shared statics, so
 * Build must call that first: objectiveManager gets its objective list, hud hosts the waypoint
 * arrow and the post-game menu, and menuButtons and player are hooked to the post-game event.
 * Markers and switches all stand on the same ground trigger box from Trigger. The crate and enemy
 * objectives copy objectiveObjects and objectiveEnemies as they are when this runs, so those lists
 * must already be filled; Build runs BuildCombat in between.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Make = Build;

public static partial class SortieScene
{
    /// <summary>
    /// The objective area (x -10..10, z 15..60): one objective of each type in order, the switches,
    /// a trigger volume, the waypoint arrows and the post-game menu.
    /// </summary>
    static void BuildObjectives()
    {
        Transform area = Make.Obj("Objectives").transform;

        // The array is copied into a new List for the ActivateSwitches objective below, so later
        // changes to the array do not reach the objective.
        InteractableObject[] switches = { Switch("SwitchA", area, new Vector3(-6, 0, 32)), Switch("SwitchB", area, new Vector3(6, 0, 32)) };
        // The relay's objective ends 2 s after the relay's use, not on the use itself.
        InteractableObject relay = Switch("Relay", area, new Vector3(0, 0, 38));
        var timer = relay.gameObject.Add<EventAfterTime>(("timer", 2f));
        Make.Get<UnityEvent>(timer, "runOnTimerEnd").AddListener(objectiveManager.ProgressToNextObjective);
        Make.Get<UnityEvent>(relay, "onInteract").AddListener(timer.StartTimer);

        // The eight objectives are appended, in this order, after whatever the list already holds.
        // Only the relay objective turns off succeedOnFinalInteract, and the timer wired above is
        // what ends it.
        objectiveManager.objectives.AddRange(new Objective[]
        {
            Marker<ObjectiveReachObjective>("ReachPoint", area, new Vector3(0, 0, 20)),
            Make.Obj("ActivateSwitches", area).Add<ObjectiveActivateObjective>(("objects", new List<InteractableObject>(switches)),
                ("hasWaypoint", true)),
            Make.Obj("ActivateRelay", area).Add<ObjectiveActivateObjective>(("objects", new List<InteractableObject> { relay }),
                ("succeedOnFinalInteract", false), ("hasWaypoint", true)),
            Make.Obj("DestroyCrates", area).Add<ObjectiveDestroyObjective>(("objects", new List<ObjectHealth>(objectiveObjects)),
                ("hasWaypoint", true)),
            Make.Obj("DestroyEnemies", area).Add<ObjectiveDestroyEnemyCraft>(("enemies", new List<EnemyBehaviourRefactor>(objectiveEnemies)),
                ("hasWaypoint", true)),
            Marker<ObjectiveReachObjectiveInTime>("ExtractionPoint", area, new Vector3(0, 0, 55)).Set("timer", 30f),
            Make.Obj("WaitForPickup", area).Add<ObjectiveWaitForTime>(("timer", 5f)),
            Make.Obj("SortieComplete", area).AddComponent<SortieComplete>()
        });

        GameObject alarm = Make.Obj("AlarmLight", area, new Vector3(-8, 3, 45));
        Make.Mesh(alarm, "Alarm");
        // Hidden at start; it stands 3 units above the trigger volume's spot at x -8, z 45, and
        // the volume's listeners show it on enter and hide it on exit.
        alarm.SetActive(false);
        var volume = Trigger(Make.Obj("TriggerVolume", area, new Vector3(-8, 0, 45))).AddComponent<TriggerVolume>();
        Make.Get<UnityEvent>(volume, "onEnter").AddListener(() => Debug.Log("Trigger volume entered"));
        // Listeners run in the order added, so each enter logs before showing the alarm and each
        // exit logs before hiding it.
        Make.Get<UnityEvent>(volume, "onEnter").AddListener(() => alarm.SetActive(true));
        Make.Get<UnityEvent>(volume, "onExit").AddListener(() => Debug.Log("Trigger volume left"));
        Make.Get<UnityEvent>(volume, "onExit").AddListener(() => alarm.SetActive(false));

        GameObject arrows = Make.UI("WaypointArrow", hud);
        GameObject waypoint = Make.UI("Waypoint", arrows.transform);
        waypoint.AddComponent<Image>();
        // The waypoint image starts hidden; WaypointArrow receives it with the two sprites and the
        // objective manager, which must already exist.
        waypoint.SetActive(false);
        arrows.Add<WaypointArrow>(("waypointGameObject", waypoint), ("onscreenSprite", Sprite.Create("WaypointOnscreen")),
            ("offscreenSprite", Sprite.Create("WaypointOffscreen")), ("objectiveManager", objectiveManager));

        BuildPostGameMenu();
    }

    /// <summary>
    /// Shown by MenuButtonFunctions.ExitSequence once the sortie is complete.
    /// </summary>
    static void BuildPostGameMenu()
    {
        GameObject menu = Make.UI("PostGameMenu", hud);
        Make.Text("PostGameTitle", menu.transform, "Sortie complete");
        var stats = menu.AddComponent<StatsMenu>();
        Make.Labels(stats, "PostGame", "enemiesKilledText", "objectsDestroyedText", "playerDeathsText", "secretsFoundText",
            "sortiesCompleteText", "enemiesKilledCurrentSortieText", "objectsDestroyedCurrentSortieText",
            "playerDeathsCurrentSortieText", "secretsFoundCurrentSortieText");
        var sortie = menu.Add<SortieData>(("sortieName", "Sortie 1"), ("sceneName", "001 Sortie"), ("unlocked", true),
            ("statsManager", Object.FindObjectOfType<GlobalStatsManager>()));
        Make.Button("PostGameMenuButton", menu.transform, menuButtons.QuitToMenu, "Main menu");
        menu.SetActive(false);

        menuButtons.Set("postgameMenu", menu);
        // Listeners run in the order added: the player's EndSortie, then the current-sortie stats,
        // the overall stats and the sortie save. The player must already carry a PlayerController
        // here.
        var onPostgame = Make.Get<UnityEvent>(menuButtons, "OnPostgameEvent");
        onPostgame.AddListener(player.GetComponent<PlayerController>().EndSortie);
        onPostgame.AddListener(stats.UpdateStatsCurrentSortie);
        onPostgame.AddListener(stats.UpdateStats);
        onPostgame.AddListener(sortie.SaveSortieData);
    }

    /// <summary>
    /// A trigger zone standing on the ground.
    /// </summary>
    static GameObject Trigger(GameObject go)
    {
        // The box is 4 by 4 across and 2 tall, centred 1.5 up, so it spans heights 0.5 to 2.5
        // above the object's position.
        go.Add<BoxCollider>(("isTrigger", true), ("center", new Vector3(0, 1.5f, 0)), ("size", new Vector3(4, 2, 4)));
        return go;
    }

    /// <summary>
    /// A point to reach: a visible marker with a trigger, hidden once reached.
    /// </summary>
    static T Marker<T>(string name, Transform parent, Vector3 position) where T : Objective
    {
        GameObject go = Trigger(Make.Obj(name, parent, position));
        go.tag = "Objective";
        Make.Mesh(go, "Marker");
        return go.Add<T>(("hasWaypoint", true));
    }

    /// <summary>
    /// A switch to interact with: pressing Activate in its zone slides its model down.
    /// </summary>
    static InteractableObject Switch(string name, Transform parent, Vector3 position)
    {
        GameObject go = Trigger(Make.Obj(name, parent, position));
        go.layer = 9;
        go.tag = "Interactable";
        // The model sits 1 unit up inside the zone, so the (0, -1, 0) translateBy below would
        // lower it to the switch's base over a timeToTranslate of 1.
        GameObject model = Make.Obj(name + "Model", go.transform, new Vector3(0, 1, 0));
        Make.Mesh(model, "Switch");
        var interactable = go.Add<InteractableObject>(("objectModel", model), ("translateBy", new Vector3(0, -1, 0)), ("timeToTranslate", 1f));
        // For the relay this listener is added before timer.StartTimer, so on each use the slide
        // is started before the timer.
        Make.Get<UnityEvent>(interactable, "onInteract").AddListener(interactable.TranslateBy);
        return interactable;
    }
}
