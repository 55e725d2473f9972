using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Caches the pointer position each frame for other scripts.
/// </summary>
public class ReportMousePosition : MonoBehaviour
{
    public Vector2 mousePosition;

    // Update is called once per frame
    void Update()
    {
        mousePosition = Mouse.current.position.ReadValue();
    }
}
