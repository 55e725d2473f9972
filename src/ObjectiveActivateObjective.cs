/*
 * Runs an objective that completes once every listed interactable has been used. Interaction can
 * be switched off until the objective becomes active, and waypoint positions are kept in a list
 * that matches the objects index for index. Each interacted object is removed along with its
 * waypoint. When the list is empty, the objective succeeds unless the flag says progress happens
 * elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveActivateObjective : Objective
{
    [SerializeField] List<InteractableObject> objects = new List<InteractableObject>();
    [SerializeField] bool canInteractBeforeObjective = false;
    [Tooltip("Uncheck this if using \"EventAfterTime\" and progressing the objective there.")]
    [SerializeField] bool succeedOnFinalInteract = true;

    string objname;
    int objectsInteractedWith = 0;
    int objectsTotal = 0;

    bool firstactive = false;

    private void Start()
    {
        // Tells waypoint consumers to read multiObjectivePositions instead of a single position.
        multipleObjectives = true;

        if (objects.Count is 0)
        {
            Destroy(this);
        }
        else if (objects.Count is 1)
        {
            objname = "Interact with objective";
        }
        else if (objects.Count >= 2)
        {
            objname = "Interact with objectives";
        }

        ObjectiveName = objname;

        // Seeds one waypoint per object, in the same order, so later index-based updates and
        // removals stay aligned.
        if (hasWaypoint)
        {
            foreach (var item in objects)
            {
                multiObjectivePositions.Add(item.transform.position);
            }
        }

        objectsTotal = objects.Count;

        // Objects can be used before the objective starts only if canInteractBeforeObjective is
        // set.
        SetInteractible(canInteractBeforeObjective);
    }

    private void Update()
    {
        // Turns interaction on once, on the first frame the manager marks this objective active.
        if (active is true && firstactive is false)
        {
            SetInteractible(true);
            firstactive = true;
        }


        if (objects.Count > 0)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                if (hasWaypoint && objects[i] != null)
                {
                    // Refreshes each waypoint every frame so it follows objects that move.
                    multiObjectivePositions[i] = objects[i].transform.position;
                }

                if (objects[i] == null)
                {
                    // A destroyed interactable is treated as the whole objective succeeding.
                    success = true;
                }
                else if (objects[i].hasBeenInteractedWith is true)
                {
                    // The waypoint at the same index is removed too, keeping the two lists paired.
                    objects.RemoveAt(i);

                    if (hasWaypoint)
                    {
                        multiObjectivePositions.RemoveAt(i);
                    }

                    objectsInteractedWith++;
                }
            }
        }
        else
        {
            // With succeedOnFinalInteract cleared, an empty list leaves success false, so
            // something else has to progress the objective.
            success = succeedOnFinalInteract;
        }
    }

    void SetInteractible(bool ableToInteract)
    {
        if (objects.Count > 0)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i] != null)
                {
                    objects[i].AbleToInteract = ableToInteract;
                }
            }
        }
    }
}
