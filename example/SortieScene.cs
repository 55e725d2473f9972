using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// "001 Sortie", built from its parts: the player and the HUD, the combat, the objectives.
/// </summary>
public static partial class SortieScene
{
    static GameObject player;
    static Transform hud;
    static MenuButtonFunctions menuButtons;
    static ObjectiveManager objectiveManager;
    static readonly List<ObjectHealth> objectiveObjects = new List<ObjectHealth>();
    static readonly List<EnemyBehaviourRefactor> objectiveEnemies = new List<EnemyBehaviourRefactor>();

    public static void Build()
    {
        objectiveObjects.Clear();
        objectiveEnemies.Clear();
        BuildPlayerAndHud();
        BuildCombat();
        BuildObjectives();
    }

    /// <summary>
    /// Sets the four current-sortie counters back to 0, as Launch and Restart do.
    /// </summary>
    public static void ClearCurrentSortie(GlobalStatsManager stats)
    {
        stats.EnemiesKilledCurrentSortie = 0;
        stats.ObjectsDestroyedCurrentSortie = 0;
        stats.PlayerDeathsCurrentSortie = 0;
        stats.SecretsFoundCurrentSortie = 0;
    }
}
