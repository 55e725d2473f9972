/*
 * Attaches one SpecialSelectionSound value, set in the Inspector, to a GameObject.
 */
using UnityEngine;

public class SpecialSelectionSoundEnum : MonoBehaviour
{
    public SpecialSelectionSound state;
}
