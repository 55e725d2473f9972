/*
 * Completes when an object tagged Player enters this object's trigger, and can optionally hide the
 * marker and switch off its colliders afterwards.
 */
using UnityEngine;

public class ObjectiveReachObjective : Objective
{
    [SerializeField] bool toggleVisibleOnTrigger = true;
    void Start()
    {
        ObjectiveName = "Reach Objective";
    }

    void Update()
    {

    }

    /// <summary>
    /// Success is set on entry even if the manager has not yet made this objective active.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        
        if (other.CompareTag("Player"))
        {
            success = true;

            if (toggleVisibleOnTrigger is true)
            {
                // Hiding the renderer and switching off the box and mesh colliders stops the
                // marker from showing or firing again.
                if (gameObject.TryGetComponent(out MeshRenderer mr))
                {
                    mr.enabled = false;
                }

                if (gameObject.TryGetComponent(out BoxCollider bc))
                {
                    bc.enabled = false;
                }

                if (gameObject.TryGetComponent(out MeshCollider mc))
                {
                    mc.enabled = false;
                }
            }

        }
    }
}
