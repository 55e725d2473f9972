/*
 * Defines an editor-creatable asset holding an achievement's API name and display text.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Mechdivers Achievement")]
public class AchievementObject : ScriptableObject
{
    public string apiName;
    public string displayName;
    public string description;
}
