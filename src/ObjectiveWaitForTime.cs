/*
 * Counts down a set number of seconds while the objective is active, shows the remaining time in
 * its name, and succeeds when the timer reaches zero.
 */
using UnityEngine;

public class ObjectiveWaitForTime : Objective
{
    [SerializeField] float timer = 15;

    string objname;
    string status;

    bool isTimerRunning = false;

    void Start()
    {
        objname = "Wait for time";
    }

    void Update()
    {
        if (active is false) return;

        if (isTimerRunning is false && fail is false
            && success is false)
        {
            isTimerRunning = true;
        }

        // Shows whole seconds above 10 and two decimals at 10 or below, for example "15" and then
        // "7.25".
        if (timer > 10)
            status = "\n\t" + timer.ToString("0");
        else
            status = "\n\t" + timer.ToString("0.00");

        ObjectiveName = objname + status;

        if (timer > 0 && isTimerRunning is true)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            timer = 0;
            success = true;
            isTimerRunning = false;
        }
    }
}
