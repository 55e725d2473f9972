/*
 * Invokes the serialized events whenever any collider enters or leaves this trigger, with no
 * filtering by tag or layer.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerVolume : MonoBehaviour
{
    [SerializeField] UnityEvent onEnter;
    [SerializeField] UnityEvent onExit;



    void OnTriggerEnter(Collider other)
    {
        onEnter.Invoke();
    }

    void OnTriggerExit(Collider other)
    {
        onExit.Invoke();
    }
}
