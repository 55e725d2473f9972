/*
 * Invokes the configured UnityEvent timer seconds after each StartTimer call; every call starts
 * its own coroutine, so two calls fire the event twice.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventAfterTime : MonoBehaviour
{
    [SerializeField] private float timer = 5;

    [SerializeField] UnityEvent runOnTimerEnd;

    public void StartTimer()
    {
        StartCoroutine(RunEventAfterTimer());
    }

    private void Update()
    {
    }

    private System.Collections.IEnumerator RunEventAfterTimer()
    {
        yield return new WaitForSeconds(timer);
        runOnTimerEnd.Invoke();
    }
}
