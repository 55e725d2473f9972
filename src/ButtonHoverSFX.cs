/*
 * Plays one FMOD one-shot sound whenever a UI element is hovered with the pointer or selected by
 * navigation.
 */
using UnityEngine;
using FMODUnity;
using UnityEngine.EventSystems;

public class ButtonHoverSFX : MonoBehaviour, IPointerEnterHandler, ISelectHandler
{
    [SerializeField]
    private EventReference ui_menu_mouseover;

    public void OnPointerEnter(PointerEventData eventData)
    {
        RuntimeManager.PlayOneShot(ui_menu_mouseover);
    }

    public void OnSelect(BaseEventData eventData)
    {
        RuntimeManager.PlayOneShot(ui_menu_mouseover);
    }
}
