/*
 * Counts down while active and fails at zero unless an object tagged Player reaches the trigger
 * first, which gives success and stops the countdown. The remaining time is added to the displayed
 * name each frame. The name appears only after activation, because it is built in Update.
 */
using UnityEngine;

public class ObjectiveReachObjectiveInTime : Objective
{
    [SerializeField] bool toggleVisibleOnTrigger = true;
    [SerializeField] float timer = 15;

    string objname;
    string status;

    bool isTimerRunning = false;

    void Start()
    {
        objname = "Reach Objective";
    }

    void Update()
    {
        // Inactive objectives neither count down nor update their name.
        if (active is false) return;

        if (isTimerRunning is false && fail is false
            && success is false)
        {
            isTimerRunning = true;
        }

        // Above 10 seconds the display shows whole seconds, for example "12"; at 10 or below it
        // shows two decimals, for example "9.47".
        if (timer > 10)
            status = "\n\t" + timer.ToString("0");
        else
            status = "\n\t" + timer.ToString("0.00");

        ObjectiveName = objname + status;

        // Once the countdown runs out the timer is zeroed and the objective fails, unless the player
        // arrived first.
        if (timer > 0 && isTimerRunning is true)
        {
            timer -= Time.deltaTime;
        }
        else if (success is false)
        {
            timer = 0;
            fail = true;
            isTimerRunning = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {

        // Entering after the timer has already failed is ignored.
        if (other.CompareTag("Player") && fail is false)
        {
            success = true;
            isTimerRunning = false;

            // Hiding the renderer and switching off the colliders prevents the marker from showing
            // or firing again.
            if (toggleVisibleOnTrigger is true)
            {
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
