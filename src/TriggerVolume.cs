using UnityEngine;
using UnityEngine.Events;

public class TriggerVolume : MonoBehaviour
{
    UnityEvent onEnter;
    UnityEvent onExit;



    void OnTriggerEnter(Collider other)
    {
    }
}
