/*
 * Pins a screen-space UI element over a world object by projecting the object's position through
 * the main camera after each frame's movement.
 */
using UnityEngine;

public class OverlayUI : MonoBehaviour
{
    [SerializeField] private GameObject uiPopup;
    [SerializeField] private Transform parentLocation;
    private Camera mainCamera;

    private void Awake()
    {
        mainCamera = Camera.main;
    }

    private void LateUpdate()
    {
        uiPopup.transform.position = mainCamera.WorldToScreenPoint(parentLocation.position);
    }
}
