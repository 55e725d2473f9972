/*
 * Relays pointer hover and UI selection changes to UnityEvents set up in the Inspector. Each input
 * kind has its own pair of events. The General pair fires for both mouse hover and keyboard or
 * controller selection, so shared feedback can be wired once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ButtonHoverBehaviour : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    [SerializeField]
    private UnityEvent OnHoverEnter;
    [SerializeField]
    private UnityEvent OnHoverExit;
    [SerializeField]
    private UnityEvent OnSelectEvent;
    [SerializeField]
    private UnityEvent OnDeselectEvent;

    [SerializeField]
    private UnityEvent GeneralOnHoverEnter;
    [SerializeField]
    private UnityEvent GeneralOnHoverExit;

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Null-conditional calls make every event optional to assign.
        OnHoverEnter?.Invoke();
        GeneralOnHoverEnter?.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnHoverExit?.Invoke();
        GeneralOnHoverExit?.Invoke();
    }

    public void OnSelect(BaseEventData eventData)
    {
        OnSelectEvent?.Invoke();
        // Selection reuses the general hover events so navigation without a mouse gives the same
        // feedback.
        GeneralOnHoverEnter?.Invoke();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        OnDeselectEvent?.Invoke();
        GeneralOnHoverExit?.Invoke();
    }
}
