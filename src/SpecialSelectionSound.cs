/*
 * Lists the sound cues for selection events, marked serializable for Unity fields.
 */
using UnityEngine;
[System.Serializable]
public enum SpecialSelectionSound
{
    Forward,
    Back,
    PlayGame,
    SelectMech,
    SelectWeapon,
    Warning
}
