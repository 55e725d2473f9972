/*
 * Runs an objective that tracks a list of destructible objects, counting each as destroyed when
 * its health reaches zero or its object is gone. It shows a destroyed-over-total counter in the
 * name and keeps waypoints paired by index. It succeeds when none remain. Tracking runs every
 * frame, even before the objective is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveDestroyObjective : Objective
{
    [SerializeField] List<ObjectHealth> objects = new List<ObjectHealth>();

    string objname;
    string status;

    int objectsDestroyed = 0;
    int objectsTotal = 0;

    void Start()
    {
        // Makes waypoint consumers use the per-object position list.
        multipleObjectives = true;

        if (objects.Count is 0)
        {
            Destroy(this);
        }
        else if (objects.Count is 1)
        {
            objname = "Destroy objective";
        }
        else if (objects.Count >= 2)
        {
            objname = "Destroy objectives";
        }

        if (hasWaypoint)
        {
            foreach (var item in objects)
            {
                multiObjectivePositions.Add(item.transform.position);
            }
        }

        // Fixed at start so the displayed total does not shrink as objects are removed.
        objectsTotal = objects.Count;
    }

    void Update()
    {
        // With 1 of 3 destroyed, the name becomes the base name followed by a new line, a tab and
        // "1 / 3".
        status = "\n\t" + objectsDestroyed.ToString() + " / " + objectsTotal.ToString();
        ObjectiveName = objname + status;

        if (objects.Count > 0)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                if (hasWaypoint && objects[i] != null)
                {
                    multiObjectivePositions[i] = objects[i].transform.position;
                }

                // A destroyed object counts as destroyed.
                if (objects[i] == null || objects[i].Health <= 0)
                {
                    if (ToggleDebug)
                        Debug.Log(objects[i].name + " destroyed and removed");

                    // Removing the waypoint at the same index keeps the positions aligned with the
                    // remaining objects.
                    objects.RemoveAt(i);

                    if (hasWaypoint)
                    {
                        multiObjectivePositions.RemoveAt(i);
                    }

                    objectsDestroyed++;
                }
            }
        }
        else
        {
            success = true;
        }
    }
}
