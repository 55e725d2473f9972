/*
 * Editor helper that, in edit mode as well as in play, shows in the Inspector the sum and midpoint
 * of two vectors entered there.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Vector3SumTool : MonoBehaviour
{
    [SerializeField] private Vector3 vec3One = new(0, 0, 0);
    [SerializeField] private Vector3 vec3Two = new(0, 0, 0);

    [SerializeField] private Vector3 vec3Sum;
    [SerializeField] private Vector3 vec3Average;

    void Update()
    {
        vec3Sum = vec3One + vec3Two;
        vec3Average = (vec3One + vec3Two) / 2;
    }
}
