using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base objective state read by ObjectiveManager; subclasses set success or fail.
/// </summary>
public class Objective : MonoBehaviour
{
    [HideInInspector] public bool active = false;
    [HideInInspector] public bool success = false;
    [HideInInspector] public bool fail = false;

    [HideInInspector] string objectiveName = "";

    public bool hasWaypoint = false;
    [HideInInspector] public bool multipleObjectives = false;
    [HideInInspector] public List<Vector3> multiObjectivePositions = new List<Vector3>();

    bool toggleDebug = false;

    PlayerController player;

    /// <summary>
    /// Assumes a PlayerController exists in the scene; LateUpdate would throw on a null player
    /// otherwise. Awake and LateUpdate, not Start and Update, so that the objective types' own
    /// Start and Update do not hide them.
    /// </summary>
    private void Awake()
    {
        player = FindObjectOfType<PlayerController>();
    }
    private void LateUpdate()
    {
        // Only the active objective fails when the player dies.
        if (player.GetAlive() == false && active is true && fail is false)
        {
            fail = true;
        }
    }

    public string ObjectiveName 
    { 
        get { return objectiveName; }
        set { objectiveName = value; }
    }

    public bool ToggleDebug
    {
        get { return toggleDebug; }
        set { toggleDebug = value; }
    }
}
