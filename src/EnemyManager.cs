/*
 * Holds an enemy limit that Awake sets to 10, whatever the Inspector value.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    [SerializeField] private int maximumNumberOfEnemies = 10;

    void Awake()
    {
        maximumNumberOfEnemies = 10;
    }
}
