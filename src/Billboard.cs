/*
 * Keeps this object facing the same way as cam after each frame's movement.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    [SerializeField] private Transform cam;

    private void LateUpdate()
    {
        transform.LookAt(transform.position + cam.forward);
    }
}
