/*
 * Declares an empty serializable class and an empty component.
 */
using UnityEngine;
using System;

[Serializable]
class EnemySoundEvents
{
    
}

public class EnemyBehaviour : MonoBehaviour
{
}
