/*
 * Defines an editor-creatable asset holding an enemy's name.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Mechdivers Stats/Enemy Stats")]
public class EnemyStats : ScriptableObject
{
    public string enemyName;
}
