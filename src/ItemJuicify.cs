/*
 * Spins the object about its local Y axis and bobs it between its start height and bobHeight above
 * it.
 */
using UnityEngine;

public class ItemJuicify : MonoBehaviour
{
    [SerializeField] bool spinning = true;
    [SerializeField] float degreesPerSecond = 45;

    [SerializeField] bool bobbing = true;
    [SerializeField] float bobsPerSecond = 2;
    [SerializeField] float bobHeight = 1;

    private Vector3 initPosition;

    void Start()
    {
        initPosition = this.transform.position;
    }

    void Update()
    {
        if (spinning)
        {
            this.gameObject.transform.Rotate(0, degreesPerSecond * Time.deltaTime, 0);
        }

        if (bobbing)
        {
            // PingPong rises 0 to 1 and falls back, so at bobsPerSecond 2 one full up-and-down
            // cycle takes one second; position is rebuilt from the start point, overwriting other
            // movement.
            var bobOffset = Mathf.PingPong(Time.time * bobsPerSecond, 1) * bobHeight;
            this.gameObject.transform.position = new Vector3(initPosition.x, initPosition.y + bobOffset, initPosition.z);
        }
    }
}
