/*
 * Runs an objective that tracks a list of enemies, counting each one as killed when its armour
 * reaches zero or its object is destroyed. It shows a killed-over-total counter in the name and
 * keeps per-enemy waypoint positions in matching order. It succeeds once the list is empty.
 * Counting happens every frame whether or not the objective is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveDestroyEnemyCraft : Objective
{
    [SerializeField] List<EnemyBehaviourRefactor> enemies = new List<EnemyBehaviourRefactor>();

    string objname;
    string status;

    int enemiesKilled = 0;
    int enemiesTotal = 0;

    // Start is called before the first frame update
    void Start()
    {
        // Tells waypoint consumers to read the list of positions rather than a single position.
        multipleObjectives = true;

        if (enemies.Count is 0)
        {
            Destroy(this);
        }
        else if (enemies.Count is 1)
        {
            objname = "Destroy Enemy Craft";
        }
        else if (enemies.Count >= 2)
        {
            objname = "Destroy Enemy Crafts";
        }

        if (hasWaypoint)
        {
            foreach (var item in enemies)
            {
                // Seeds one waypoint per enemy, in list order, which later index-based updates
                // depend on.
                multiObjectivePositions.Add(item.transform.position);
            }
        }

        // The total is fixed at start, so the counter's denominator stays the same as enemies are
        // removed.
        enemiesTotal = enemies.Count;
    }

    // Update is called once per frame
    void Update()
    {
        // Rebuilt every frame: with 2 of 5 killed, the name reads the base name, then a new line
        // and tab, then "2 / 5".
        status = "\n\t" + enemiesKilled.ToString() + " / " + enemiesTotal.ToString();
        ObjectiveName = objname + status;

        if (enemies.Count > 0)
        {
            for (int i = 0; i < enemies.Count; i++)
            {
                if (hasWaypoint && enemies[i] != null)
                {
                    multiObjectivePositions[i] = enemies[i].transform.position;
                }

                // A destroyed enemy object counts as killed.
                if (enemies[i] == null || enemies[i].ArmourPoints <= 0)
                {
                    if (ToggleDebug)
                        Debug.Log(enemies[i].EnemyName + " killed and removed");

                    // The matching waypoint is removed at the same index so positions stay paired
                    // with enemies.
                    enemies.RemoveAt(i);

                    if (hasWaypoint)
                    {
                        multiObjectivePositions.RemoveAt(i);
                    }

                    enemiesKilled++;
                }
            }
        }
        else
        {
            success = true;
        }
    }
}
