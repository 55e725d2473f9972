/*
 * Each frame, moves this object smoothly toward a serialized target plus a fixed offset, without
 * changing its rotation.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField] Transform target;
    public Transform Target { get { return target; } }

    [SerializeField] Vector3 targetOffset;
    [SerializeField] float movementSpeed;


    void Update()
    {
        MoveCamera();
    }

    void MoveCamera()
    {
        // The interpolation factor is speed times frame time, so each frame covers that fraction
        // of the remaining gap: speed 5 at 0.02 s per frame moves 10% of the way.
        transform.position = Vector3.Lerp(transform.position, target.position + targetOffset, movementSpeed * Time.deltaTime);
    }
}
